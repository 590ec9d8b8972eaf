/// <summary>
/// A message to update the Quantity of one item in the inventory of a creature.
/// </summary>
public class UpdateInventoryItemQuantity_Data : AreaEventDataParams
{
    /// <summary>
    /// Sets one inventory item's quantity on a creature.
    /// </summary>
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.UpdateInventoryItemQuantity;
        }
    }

    /// <summary>
    /// The quantity is set to this value rather than added to the current one.
    /// </summary>
    public int Quantity;

    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}
