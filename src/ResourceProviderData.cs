using System;

/// <summary>
/// Data of a world object that gives resources when harvested.
/// </summary>
[Serializable]
public class ResourceProviderData : WorldObjectData
{
}
