/*
 * ScriptableObject for a world zone with stored asset id, name id, display name, and permanent,
 * instance and not-used flags that all default to false.
 */
using UnityEngine;
using System;

[Serializable]
public class WorldZoneData : ScriptableObject, IAbstractStorageDataClass
{
    [AbstractStorageField]
    public AssetId UniqueAssetId;
    [AbstractStorageField]
    public string NameId ;
    [AbstractStorageField]
    public string DisplayName ;
    [AbstractStorageField]
    public bool IsPermanent = false ;
    [AbstractStorageField]
    public bool IsInstance = false ;
    [AbstractStorageField]
    public bool NotUsed = false ;
}
