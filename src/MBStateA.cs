/*
 * Component state for MonoBehaviourStateMachine that logs its hooks and switches to MBStateB on
 * Space. The machine enables only the current state, so this Update runs only while A is current,
 * and Start waits until A is first enabled.
 */
using UnityEngine;

public class MBStateA : MonoBehaviourStateMachineState
{
    void Awake()
    {
        Debug.Log("State A Awake");
    }

    void Start()
    {
        Debug.Log("State A Start");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            stateMachine.SetState(MBTestState.MBStateB);
        }
    }

    public override void OnEnterState(MonoBehaviourStateMachineState previousState)
    {
        Debug.Log("Entering State A from " + previousState);
    }

    public override void OnExitState(MonoBehaviourStateMachineState nextState)
    {
        Debug.Log("Exiting State A going to " + nextState);
    }
}
