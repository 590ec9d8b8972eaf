/// <summary>
/// The identifier that client and server share for one object.
/// </summary>
[System.Serializable]
public struct ClientServerUniqueId : IAbstractStorageDataClass
{
    [AbstractStorageField]
    public long Id;
}
