using UnityEngine;

/// <summary>
/// Component state for MonoBehaviourStateMachine that logs its hooks and switches back to MBStateA
/// on Escape. The machine enables only the current state, so this key check runs only while B is
/// current.
/// </summary>
public class MBStateB : MonoBehaviourStateMachineState
{
    void Awake()
    {
        Debug.Log("State B Awake");
    }

    void Start()
    {
        Debug.Log("State B Start");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            stateMachine.SetState(MBTestState.MBStateA);
        }
    }

    public override void OnEnterState(MonoBehaviourStateMachineState previousState)
    {
        Debug.Log("Entering State B from " + previousState);
    }

    public override void OnExitState(MonoBehaviourStateMachineState nextState)
    {
        Debug.Log("Exiting State B going to " + nextState);
    }
}
