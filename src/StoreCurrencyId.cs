/// <summary>
/// The currencies of the store.
/// </summary>
public enum StoreCurrencyId
{
}
