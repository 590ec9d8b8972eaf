/// <summary>
/// Event payload naming, by id, a creature that has exited the zone.
/// </summary>
public class AreaEvent_AvatarExitedZone_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.AvatarExitedZone;
        }
    }

    public ClientServerUniqueId CreatureRef;
}
