using System.Collections;
using AlsaRa.Server;
using UnityEngine;

/// <summary>
/// A stone the crowd throws at a fighter: it flies to where the fighter stands, hurts it, and is
/// put away.
/// </summary>
public class StoneThrow : MonoBehaviour
{
    public float FlightTime = 0.6f;
    public float Damage = 5f;

    public void Throw(Creature target)
    {
        StartCoroutine(Fly(target));
    }

    IEnumerator Fly(Creature target)
    {
        Vector3 start = transform.position;
        for (float t = 0f; t < FlightTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, target.Position, t / FlightTime);
            yield return null;
        }
        target.ReceiveDamageSource(Damage, null, DamageType.Physical);
        target.Hurt(null, false);
        gameObject.SetActive(false);
    }
}
