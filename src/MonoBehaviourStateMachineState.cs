using UnityEngine;

/// <summary>
/// Inherit from this to set up a monobehaviour based state machine.
/// </summary>
[RequireComponent(typeof(MonoBehaviourStateMachine))]
public class MonoBehaviourStateMachineState : MonoBehaviour
{
    private MonoBehaviourStateMachine m_stateMachine;
    /// <summary>
    /// Set by the machine's Awake, which may run after this component's own Awake.
    /// </summary>
    public MonoBehaviourStateMachine stateMachine
    {
        get
        {
            return m_stateMachine;
        }
    }

    public void Initialize(MonoBehaviourStateMachine machine)
    {
        m_stateMachine = machine;
    }

    /// <summary>
    /// previousState is null on the machine's first entry.
    /// </summary>
    public virtual void OnEnterState(MonoBehaviourStateMachineState previousState)
    {

    }

    public virtual void OnExitState(MonoBehaviourStateMachineState nextState)
    {

    }
}
