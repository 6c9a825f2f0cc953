/*
 * Declares an enum with the two values StateA and StateB.
 */
using UnityEngine;

public enum TestState
{
    StateA,
    StateB
}
