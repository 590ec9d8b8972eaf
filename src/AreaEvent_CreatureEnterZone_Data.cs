/// <summary>
/// Event payload placing a creature, by id, at an X and Y position when it enters the zone.
/// </summary>
public class AreaEvent_CreatureEnterZone_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.CreatureEnterZone;
        }
    }

    public ClientServerUniqueId CreatureId;
    public float X;
    public float Y;
}
