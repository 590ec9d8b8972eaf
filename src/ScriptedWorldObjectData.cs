/*
 * Abstract world object data holding a storage-marked script data array.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ScriptedWorldObjectData : WorldObjectData
{
    /// <summary>
    /// HideInInspector keeps the array out of the default Inspector while it is still serialized
    /// and stored.
    /// </summary>
    [HideInInspector]
    [AbstractStorageField]
    public BaseScriptData[] ScriptData;
}
