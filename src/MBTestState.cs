/*
 * Declares an enum with the two values MBStateA and MBStateB.
 */
using UnityEngine;

public enum MBTestState
{
    MBStateA,
    MBStateB
}
