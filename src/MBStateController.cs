using UnityEngine;

public class MBStateController : MonoBehaviour
{
    public MonoBehaviourStateMachine m_stateMachine;

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            Debug.Log(m_stateMachine.IsCurrentState(MBTestState.MBStateA));
        }
    }
}
