/// <summary>
/// Names must match the state class names, because StateMachine looks states up by ToString().
/// </summary>
public enum FriendState
{
    Talking,
    Isolated,
    Smombie,
}
