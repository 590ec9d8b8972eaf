/// <summary>
/// Event payload for an avatar starting map travel between two area instances, with its movement
/// speed and the percent already travelled.
/// </summary>
public class AreaEvent_BeginTravelOnMapToWorldArea_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.BeginTravelOnMapToWorldArea;
        }
    }

    public ulong FromWorldMapAreaInstanceId;
    public ulong ToWorldMapAreaInstanceId;

    public ClientServerUniqueId AvatarId;

    public float MovementSpeed;

    public float PercentTravelled;
}
