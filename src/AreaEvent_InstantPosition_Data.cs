/// <summary>
/// Event payload that sets a creature's position to X and Y at once.
/// </summary>
public class AreaEvent_InstantPosition_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.InstantPosition;
        }
    }

    public float X;
    public float Y;
    public ClientServerUniqueId CreatureRef;
}
