using System;
using System.Collections.Generic;

/// <summary>
/// Data of a world object that gives resources when harvested.
/// </summary>
[Serializable]
public class ResourceProviderData : WorldObjectData
{
    [AbstractStorageField]
    public List<SingleResourceData> Resources = new List<SingleResourceData>();
}
