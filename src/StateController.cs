/*
 * On each press of I, logs whether the assigned state machine reports TestState.StateA as current.
 */
using UnityEngine;

public class StateController : MonoBehaviour
{
    public StateMachine stateMachine;

    void Start()
    {

    }

    void Update()
    {
        // GetKeyDown fires only on the press frame, so one log per press.
        if (Input.GetKeyDown(KeyCode.I))
        {
            Debug.Log(stateMachine.IsCurrentState<TestState>(TestState.StateA));
        }
    }
}
