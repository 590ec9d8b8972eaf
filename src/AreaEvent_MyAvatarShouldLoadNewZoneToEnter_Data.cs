/// <summary>
/// Event payload telling the local avatar which world map area instance to load next.
/// </summary>
public class AreaEvent_MyAvatarShouldLoadNewZoneToEnter_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.MyAvatarShouldLoadNewZoneToEnter;
        }
    }

    public ulong WorldMapAreaInstanceId;
}
