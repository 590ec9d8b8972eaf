/// <summary>
/// Event payload for ConnectionResult that carries no fields beyond its Id.
/// </summary>
public class ServerEvent_ConnectionResult_Data : AreaEventDataParams
 {
    override public ServerEventId Id { get { return ServerEventId.ConnectionResult; } }
}
