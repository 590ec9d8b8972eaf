/// <summary>
/// Event payload giving a creature's new health and its maximum health.
/// </summary>
public class AreaEvent_UpdateHealth_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.UpdateHealth;
        }
    }

    public ClientServerUniqueId CreatureRef;
    public float NewHealth;
    public float MaxHealth;
}
