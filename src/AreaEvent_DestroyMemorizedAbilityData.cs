/// <summary>
/// Event payload removing the memorized ability from one slot of a creature.
/// </summary>
public class AreaEvent_DestroyMemorizedAbilityData : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.DestroyMemorizedAbility;
        }
    }

    public int SlotIndex;
    public ClientServerUniqueId CreatureRef;
}
