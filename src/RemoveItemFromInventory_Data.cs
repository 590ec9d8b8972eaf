/// <summary>
/// A message to remove an item from the inventory of a creature
/// </summary>
public class RemoveItemFromInventory_Data : AreaEventDataParams
{
    /// <summary>
    /// Names the item and the creature that owns it.
    /// </summary>
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.RemoveItemFromInventory;
        }
    }

    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}
