/// <summary>
/// Event payload placing an ability, given by asset path, into a slot of a creature, with the
/// charges used so far and the maximum charges.
/// </summary>
public class AreaEvent_MemorizeAbilityData : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.CreateMemorizedAbility;
        }
    }

    public string AbilityPath;
    public int SlotIndex;
    public ClientServerUniqueId CreatureRef;
    public int ChargesUsed;
    public int MaxCharges; // similar to cooldowns percent
}
