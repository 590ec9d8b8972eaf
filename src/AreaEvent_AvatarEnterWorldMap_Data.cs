/// <summary>
/// Event payload for an avatar entering a world map area instance, holding the instance id and the
/// avatar id.
/// </summary>
public class AreaEvent_AvatarEnterWorldMap_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.AvatarEnterWorldMap;
        }
    }

    public ulong WorldMapAreaInstanceId;
    public ClientServerUniqueId AvatarId;
}
