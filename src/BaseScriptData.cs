using System.Linq;
using UnityEngine;
using AlsaRa.Server;

/// <summary>
/// The tuning of one ability or item script: its tooltip text, whether it can be cast, how far
/// it hits and the sound it makes when triggered.
/// </summary>
public class BaseScriptData : MonoBehaviour, IAbstractStorageDataClass
{
    public AudioClip[] TriggerSfx;

    public virtual string GetTooltipDescription()
    {
        return string.Empty;
    }

    /// <summary>
    /// A dead creature casts nothing; subclasses add their own checks first.
    /// </summary>
    public virtual bool CanBeCastedAtAll(Creature creature)
    {
        return creature.State != StateId.Dead;
    }

    /// <summary>
    /// How far from the caster an enemy can be hit; 0 when the script hits nothing by range.
    /// </summary>
    public virtual float GetMaxHitRangeToEnemy()
    {
        return 0f;
    }

    /// <summary>
    /// The values of each level joined by "/", each with the suffix: {1, 2, 3} with "%" gives
    /// "1%/2%/3%". No values give an empty text.
    /// </summary>
    public string GetLevelBasedNumbers<T>(T[] numbers, string suffix = null)
    {
        if (numbers == null)
        {
            return string.Empty;
        }
        return string.Join("/", numbers.Select(n => n + suffix));
    }
}
