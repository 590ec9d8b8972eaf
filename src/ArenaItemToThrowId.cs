/// <summary>
/// The items the crowd throws into the arena; GoldBagLoot indexes its Items by this order.
/// </summary>
public enum ArenaItemToThrowId
{
    Bag,
    /// <summary>
    /// The bag of gold the crowd throws: the same item as Bag.
    /// </summary>
    GoldBag = Bag,
    Apple,
    Cabbage,
    ZeusStatue
}
