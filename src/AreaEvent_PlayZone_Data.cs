/// <summary>
/// Send this to all clients and say "Begin processing in-game instance"
/// </summary>
public class AreaEvent_PlayZone_Data : AreaEventDataParams
{
    /// <summary>
    /// Carries no payload; the Id alone is the signal.
    /// </summary>
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.MyAvatarHasFinishedAllLoadingAndShouldPlayZone;
        }
    }
}
