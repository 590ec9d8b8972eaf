using UnityEngine;
using Spine.Unity;
using AlsaRa.Server;

/// <summary>
/// Plays a creature's animations on its skeleton; which animations it has, and their lengths,
/// come from the creature's data.
/// </summary>
public class CreatureAnimationClientObject : MonoBehaviour
{
    public SkeletonAnimation SkeletonRef;

    /// <summary>
    /// timeScale plays the animation faster (above 1) or slower.
    /// </summary>
    public void PlayAnimation(string animationName, bool loop = false, float timeScale = 1f)
    {
        SkeletonRef.timeScale = timeScale;
        SkeletonRef.state.SetAnimation(0, animationName, loop);
    }

    public bool HasAnimation(string animationName)
    {
        return GetComponent<CreatureData>().GetAnimationData(animationName) != null;
    }

    public void Stand()
    {
        PlayAnimation("idle", true);
    }

    public void Walk(bool running)
    {
        PlayAnimation(running ? "run" : "walk", true);
    }

    /// <summary>
    /// Runs, faster by the share the bonus adds to the creature's speed.
    /// </summary>
    public void Run(float bonusMovement)
    {
        float speed = GetComponent<Creature>().Attributes.MovementSpeed;
        PlayAnimation("run", true, (speed + bonusMovement) / speed);
    }

    public void CastSpell()
    {
        PlayAnimation("skill");
    }
}
