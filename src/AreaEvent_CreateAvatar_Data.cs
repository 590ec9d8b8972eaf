/// <summary>
/// Event payload to create an avatar from a prefab path, with a flag marking whether it is the
/// player's own avatar.
/// </summary>
public class AreaEvent_CreateAvatar_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.CreateMyAvatar;
        }
    }

    public string PrefabPath;
    public ClientServerUniqueId CreatureId;
    public bool IsMyAvatar;
}
