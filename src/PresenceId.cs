/// <summary>
/// What the rich presence shows.
/// </summary>
public enum PresenceId
{
    Menu
}
