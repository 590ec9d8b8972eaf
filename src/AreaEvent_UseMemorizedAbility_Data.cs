/// <summary>
/// Event payload recording a use of one creature's memorized slot, with the charges used and the
/// last time of use.
/// </summary>
public class AreaEvent_UseMemorizedAbility_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.UseMemorizedAbility;
        }
    }

    public ClientServerUniqueId CreatureRef;
    public int SlotIndex;
    public int ChargesUsed;
    public float LastTimeUsed;
}
