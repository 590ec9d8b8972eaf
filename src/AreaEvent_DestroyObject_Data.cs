/// <summary>
/// Event payload naming, by id, one world object to destroy.
/// </summary>
public class AreaEvent_DestroyObject_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.DestroyObject;
        }
    }

    public ClientServerUniqueId ObjectId;
}
