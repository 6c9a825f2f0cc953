/*
 * The base type for state machine states, with empty virtual hooks for init, enter, per-frame
 * update and exit.
 */
using UnityEngine;


public class StateMachineState
{
    private StateMachine m_stateMachine;
    public StateMachine stateMachine { get { return m_stateMachine; } }

    public void Initialize(StateMachine machine, GameObject stateMachineObject)
    {
        // The machine is stored before OnInitializeState runs, so overrides can already use
        // stateMachine.
        m_stateMachine = machine;
        OnInitializeState(stateMachineObject);
    }

    public virtual void OnInitializeState(GameObject stateMachineObject) { }
    public virtual void OnEnterState(StateMachineState previousState) { }
    public virtual void Update() { }
    public virtual void OnExitState(StateMachineState nextState) { }
}
