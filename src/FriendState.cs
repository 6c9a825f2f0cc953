/// <summary>
/// Names must match the state class names, because StateMachine looks states up by ToString().
/// SmombieMaker compares a state name against the text "Smombie".
/// </summary>
public enum FriendState
{
    Talking,
    Isolated,
    Smombie,
}
