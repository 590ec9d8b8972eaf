/// <summary>
/// The state of a connected player.
/// </summary>
public enum PlayerStateId
{
}
