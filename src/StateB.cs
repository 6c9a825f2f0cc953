/*
 * A state that logs its lifecycle and, on entry, passes DoneEnough to Timer.CreateTimer with 5
 * seconds. DoneEnough tells the owning machine to switch to "StateA".
 */
using UnityEngine;

public class StateB : StateMachineState
{
    public override void OnInitializeState(GameObject stateMachineObject)
    {
        Debug.Log("Initializing State B!");
    }

    public override void OnEnterState(StateMachineState previousState)
    {
        Debug.Log("Entering State B from " + previousState);

        Timer.CreateTimer(5f, DoneEnough);
    }

    void DoneEnough()
    {
        Debug.Log("Time Up!");
        stateMachine.SetState("StateA");
    }

    public override void Update()
    {

    }

    public override void OnExitState(StateMachineState nextState)
    {
        Debug.Log("Exiting State B going to " + nextState.ToString());
    }
}
