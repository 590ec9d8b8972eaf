/// <summary>
/// Spawn event payload holding where the instance appears (the zone or the player's avatar
/// inventory) plus its asset, instance id and position.
/// </summary>
public class InstanceSpawn_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.Spawn;
        }
    }

    public enum SpawnTypeId : byte
    {
        Zone = 0,
        MyAvatarInventory = 1
    }

    public SpawnTypeId SpawnType;

    public AssetId AssetId;
    public ClientServerUniqueId InstanceId;

    public float X;
    public float Y;

}
