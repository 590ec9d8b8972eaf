/// <summary>
/// Event payload that plays an effect prefab at X and Y, with the id of a target world object.
/// </summary>
public class AreaEvent_PlayEffect_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.PlayEffect;
        }
    }

    public ClientServerUniqueId TargetWorldObject;
    public float X;
    public float Y;
    public string PrefabPath;
}
