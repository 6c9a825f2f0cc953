/*
 * Test state for StateMachine that logs its hooks and, while current, switches to StateB when
 * Space is pressed. On the first entry previousState is null, so the log shows no name after
 * "from".
 */
using UnityEngine;

public class StateA : StateMachineState
{
    public override void OnInitializeState(GameObject stateMachineObject)
    {
        Debug.Log("Initializing State A!");
    }

    public override void OnEnterState(StateMachineState previousState)
    {
        Debug.Log("Entering State A from " + previousState);
    }

    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            stateMachine.SetState(TestState.StateB);
        }
    }

    public override void OnExitState(StateMachineState nextState)
    {
        Debug.Log("Exiting State A going to " + nextState);
    }
}
