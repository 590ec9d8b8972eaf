using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a kind of creature is: its faction, hitboxes, the animations its skeleton has with their
/// lengths, and which attack sounds it makes.
/// </summary>
public class CreatureData : WorldObjectData
{
    [Serializable]
    public class AnimationData
    {
        public string Name;
        public float LengthInSeconds;
    }

    public FactionData FactionReference;

    /// <summary>
    /// Its width is the body's width when hit from the side, its height the body's height.
    /// </summary>
    public BoxCollider2D HitboxForHorizontalAndHeight;

    /// <summary>
    /// Its height is how far up and down on the ground the body can be hit.
    /// </summary>
    public BoxCollider2D HitboxForVertical;

    public AttackAudioType AttackAudioTypeSound;

    public List<AnimationData> Animations = new List<AnimationData>();

    /// <summary>
    /// The animation of that name, or null when the skeleton has none.
    /// </summary>
    public AnimationData GetAnimationData(string animationName)
    {
        return Animations.Find(a => a.Name == animationName);
    }
}
