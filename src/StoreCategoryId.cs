/// <summary>
/// The categories of the store.
/// </summary>
public enum StoreCategoryId
{
}
