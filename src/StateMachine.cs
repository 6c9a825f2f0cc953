using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// States are plain objects created by class name through reflection, one per entry in
/// m_stateScriptNames.
/// </summary>
public class StateMachine : MonoBehaviour
{   
    /// <summary>
    /// List of state class name strings. Keeps a reference to the state's scripts name used to instantiate their object in the Awake method.
    /// </summary>
    public string[] m_stateScriptNames;

    /// <summary>
    /// Debug string to see what the current state is.
    /// </summary>
    public string m_startState = "";
    public string m_currentStateName = "None";

    /// <summary>
    /// Holds the index of currently active state
    /// </summary>
    private int m_currentStateIndex = -1;

    /// <summary>
    /// Instantiated states corresponding to the order and amount of items in m_stateScriptNames.
    /// </summary>
    private StateMachineState[] m_states;

    public StateMachineState currentState
    {
        get
        {
            if (m_currentStateIndex >= 0)
            {
                return m_states[m_currentStateIndex];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Instantiates all the states in the states list by their scripts name string. The scripts must exist or else an exception will be thrown.
    /// </summary>
    void Awake()
    {
        m_states = new StateMachineState[m_stateScriptNames.Length];

        for (int i = 0; i < m_stateScriptNames.Length; i++)
        {
            try
            { 
                // Type.GetType with a bare name only finds types in the calling assembly or the
                // core library.
                StateMachineState state = (StateMachineState)Activator.CreateInstance(Type.GetType(m_stateScriptNames[i]));
                state.Initialize(this, gameObject);
                m_states[i] = state;
            }
            catch
            {
                Debug.LogError("Failed to instantiate state '" + m_stateScriptNames[i] + " : StateMachineState'. Does this class exist?");
                // Rethrown so a misnamed state stops setup instead of leaving a null slot.
                throw;
            }
        }

        // If there is a start state set it.
        if (string.IsNullOrEmpty(m_startState) == false)
        {
            // An empty start state leaves the machine idle until SetState is called.
            SetState(m_startState);
        }
    }

    /// <summary>
    /// Returns if the state passed in is the current state or not by checking the current state's scripts name string.
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool IsCurrentState<Enum>(Enum value)
    {
        return IsCurrentState(value.ToString());
    }
    public bool IsCurrentState(string stateName)
    {
        if (m_currentStateIndex == -1)
        {
            return false;
        }
        else
        {
            return m_currentStateName == stateName;
        }
    }

    /// <summary>
    /// Sets a the currently active state by it's scripts name.
    /// </summary>
    /// <param name="state"></param>
    public void SetState<Enum>(Enum value)
    {
        SetState(value.ToString());
    }
    public void SetState(string state)
    {
        // Find state index
        int targetState = -1;
        for (int i = 0; i < m_stateScriptNames.Length; i++)
        {
            if (m_stateScriptNames[i] == state)
            {
                targetState = i;
                break;
            }
        }
        // An unknown name logs an error and keeps the current state.
        if (targetState == -1)
        {
            Debug.LogError("State '" + state + "' was not found in the state list.");
            return;
        }
        
        // Setting the current state again runs its exit and then its enter.
        int lastState = m_currentStateIndex;
        if (m_currentStateIndex >= 0)
        {
            // Exit sees the target before the index changes.
            m_states[m_currentStateIndex].OnExitState(m_states[targetState]);
        }

        // Set current state.
        m_currentStateIndex = targetState;
        m_currentStateName = m_stateScriptNames[m_currentStateIndex];

        if (lastState >= 0)
        {
            m_states[m_currentStateIndex].OnEnterState(m_states[lastState]);
        }
        else
        {
            // The first entry gets null as the previous state.
            m_states[m_currentStateIndex].OnEnterState(null);
        }
    }

    void Update()
    {
        if (m_currentStateIndex >= 0)
        {
            // Only the current state gets Update; states get no Unity callbacks of their own.
            m_states[m_currentStateIndex].Update();
        }
    }
}
