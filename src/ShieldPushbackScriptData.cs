/*
 * Shield pushback tuning, none of it marked for storage; GetMaxHitRangeToEnemy reports
 * RangeToEnterToTrigger as the hit range.
 */
using UnityEngine;
using AlsaRa.Server;

public class ShieldPushbackScriptData : BaseScriptData
{
    public float RangeToEnterToTrigger;
    public float Radius;
    public float[] OwnerSkiteDistance;
    public float[] StunLengthPerLevel;
    public float SelfPushDistance;
    public float SelfPushSpeed;
    public float RunPushDistance;
    public float RunPushSpeed;

    public float OwnerSkiteSpeed = 3f;
    public float BashAnimationSpeed = 1f;
    public float AnimationBashTriggerPointPercent = 0.3f;

    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        // Shows only the level II stun from StunLengthPerLevel[1], so the array needs at least two
        // entries.
        description += "\n眩 晕 " + this.StunLengthPerLevel[1].ToString() + "秒 （ II级 时 ） ";

        return description;
    }

    public override float GetMaxHitRangeToEnemy()
    {
        return RangeToEnterToTrigger;
    }
}
