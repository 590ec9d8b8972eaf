using UnityEngine;

/// <summary>
/// A faction that creatures belong to; creatures compare factions by reference.
/// </summary>
public class FactionData : ScriptableObject
{
}
