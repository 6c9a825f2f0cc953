/*
 * Runs states that are components on this GameObject. Awake hands each listed state this machine,
 * disables it, records its type name, and then enters m_startState if one is set. SetState finds a
 * state by that name, calls exit on the old state, swaps which component is enabled and calls
 * enter on the new one. As a result, only the current state's Unity Update runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonoBehaviourStateMachine : MonoBehaviour
{
    public List<MonoBehaviourStateMachineState> m_states = new List<MonoBehaviourStateMachineState>();
    private string[] m_stateScriptNames;

    public string m_currentStateName = "None";
    private int m_currentStateIndex = -1;

    public MonoBehaviourStateMachineState m_startState;

    void Awake()
    {
        // Names share indices with m_states, so a null entry leaves a null name at its index and
        // that slot can never be selected.
        m_stateScriptNames = new string[m_states.Count];

        int i = 0;
        foreach (MonoBehaviourStateMachineState state in m_states)
        {
            if (state == null)
            {
                Debug.LogError("State is null.");
                i++;
                continue;
            }

            state.Initialize(this);
            state.enabled = false;
            m_stateScriptNames[i] = state.GetType().ToString();
            i++;
        }

        if (m_startState != null)
        {
            SetState(m_startState.GetType().ToString());
        }
    }

    public MonoBehaviourStateMachineState currentState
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
    /// Compares the value's ToString with the recorded type names, so MBTestState.MBStateA matches
    /// a class named exactly MBStateA.
    /// </summary>
    public bool IsCurrentState<Enum>(Enum value)
    {
        return IsCurrentState(value.ToString());
    }
    public bool IsCurrentState(string stateName)
    {
        // Before any state is set, this returns false for every name, including "None".
        if (m_currentStateIndex == -1)
        {
            return false;
        }
        else
        {
            return m_currentStateName == stateName;
        }
    }

    public void SetState<Enum>(Enum value)
    {
        SetState(value.ToString());
    }
    public void SetState(string state)
    {
        int targetState = -1;
        // Check if this is a valid state.
        for (int i = 0; i < m_stateScriptNames.Length; i++)
        {
            if (m_stateScriptNames[i] == state)
            {
                targetState = i;
                break;
            }
        }
        // An unknown name is logged and ignored, and the current state keeps running.
        if (targetState == -1)
        {
            Debug.LogError("State '" + state + "' was not found in the state list.");
            return;
        }

        int lastState = m_currentStateIndex;
        if (m_currentStateIndex >= 0)
        {
            // Exit runs while the old state is still enabled and is told its successor. The new
            // state is enabled before its enter hook, which receives null on the first transition.
            // Setting the current state again runs both hooks on it.
            m_states[m_currentStateIndex].OnExitState(m_states[targetState]);
            m_states[m_currentStateIndex].enabled = false;
        }

        // Set current state.
        m_currentStateIndex = targetState;
        m_currentStateName = m_stateScriptNames[m_currentStateIndex];
        m_states[m_currentStateIndex].enabled = true;

        if (lastState >= 0)
        {
            m_states[m_currentStateIndex].OnEnterState(m_states[lastState]);
        }
        else
        {
            m_states[m_currentStateIndex].OnEnterState(null);
        }
    }
}
