using System;
using System.Collections.Generic;

/// <summary>
/// Data of an item type; its families tell which tools it counts as.
/// </summary>
[Serializable]
public class ItemData : WorldObjectData
{
    [AbstractStorageField]
    public List<ItemFamilyId> Families = new List<ItemFamilyId>();

    public bool HasFamily(ItemFamilyId family)
    {
        return Families.Contains(family);
    }
}
