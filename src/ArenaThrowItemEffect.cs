using System.Collections;
using UnityEngine;

/// <summary>
/// Something the crowd throws into the arena: Play flies the visible item (RootObjectParent) out
/// toward ForwardDirection on an arc and lets it fall onto the floor.
/// </summary>
public class ArenaThrowItemEffect : MonoBehaviour
{
    public GameObject RootObjectParent;
    public GameObject FloorCollider;
    public float ThrowDistance = 4f;
    public float FallDistance = 5f;
    public float ArcHeight = 1.5f;
    public float FlightTime = 1f;

    /// <summary>
    /// Set once the thrown item has landed; the player can then pick it up.
    /// </summary>
    public bool IsReadyToPickup;

    [System.NonSerialized]
    public CreatureForwardDirectionId ForwardDirection = CreatureForwardDirectionId.Right;

    public void Play()
    {
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        Vector3 start = transform.position;
        float direction = ForwardDirection == CreatureForwardDirectionId.Left ? -1f : 1f;
        for (float t = 0f; t < FlightTime; t += Time.deltaTime)
        {
            float share = t / FlightTime;
            transform.position = start + new Vector3(ThrowDistance * direction * share, ArcHeight * 4f * share * (1f - share) - FallDistance * share, 0f);
            yield return null;
        }
        transform.position = start + new Vector3(ThrowDistance * direction, -FallDistance, 0f);
        IsReadyToPickup = true;
    }
}
