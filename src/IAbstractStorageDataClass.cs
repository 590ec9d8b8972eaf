/// <summary>
/// A class or struct whose [AbstractStorageField] members AbstractStorage writes and reads.
/// </summary>
public interface IAbstractStorageDataClass
{
}
