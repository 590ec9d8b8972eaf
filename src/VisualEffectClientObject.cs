using UnityEngine;

/// <summary>
/// An effect that stops itself when its LifeTime has passed; a LifeTime of 0 keeps it until it is
/// stopped.
/// </summary>
public class VisualEffectClientObject : IVisualEffect
{
    public float LifeTime = 1f;

    protected float TimePlayed;

    public override void Play()
    {
        TimePlayed = 0f;
    }

    protected virtual void Update()
    {
        TimePlayed += Time.deltaTime;
        if (LifeTime > 0f && TimePlayed >= LifeTime)
        {
            Stop();
        }
    }
}
