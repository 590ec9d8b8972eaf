using System;

/// <summary>
/// A stored whole-number range, Min to Max.
/// </summary>
[Serializable]
public class IntMinMaxVariable : IAbstractStorageDataClass
{
    [AbstractStorageField]
    public int Min;

    [AbstractStorageField]
    public int Max;
}
