/// <summary>
/// If in Online Mode, this class should have more fields to specify the avatar list to load.
/// </summary>
public class AreaEvent_WorldMapEncounter_Data : AreaEventDataParams
{
    /// <summary>
    /// Names the avatar that is met on the world map.
    /// </summary>
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.WorldMapEncounter;
        }
    }

    public ClientServerUniqueId AvatarToMeetId;
}
