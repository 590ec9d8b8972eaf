using UnityEngine;

/// <summary>
/// What is seen of an item lying in the arena; the zone keeps such objects with the ground items.
/// </summary>
public class ItemClientObject : MonoBehaviour
{
}
