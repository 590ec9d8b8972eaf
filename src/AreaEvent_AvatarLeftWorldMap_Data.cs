/// <summary>
/// Event payload naming, by id, an avatar that has left the world map.
/// </summary>
public class AreaEvent_AvatarLeftWorldMap_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.AvatarLeftWorldMap;
        }
    }

    public ClientServerUniqueId AvatarId;
}
