/// <summary>
/// Event payload moving a world object, given by id, to a new X and Y.
/// </summary>
public class AreaEvent_WorldObjectMovementUpdate_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.WorldObjectMovementUpdate;
        }
    }

    public ClientServerUniqueId WorldObjectRef;

    public float X;
    public float Y;
}
