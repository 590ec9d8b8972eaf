/// <summary>
/// The items the crowd throws into the arena; GoldBagLoot indexes its Items by this order.
/// </summary>
public enum ArenaItemToThrowId
{
    Bag,
    GoldBag,
    Apple,
    Cabbage,
    ZeusStatue
}
