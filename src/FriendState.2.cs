using UnityEngine;

/// <summary>
/// SmombieMaker compares a state name against the text "Smombie".
/// </summary>
public enum FriendState
{
    Talking,
    Isolated,
    Smombie
}
