/*
 * Stored settings for damage reduction: per-level duration and reduction percent, a hit count, and
 * the time between hits before the count resets. The tooltip lists the hit count, the per-level
 * reductions with percent signs and the per-level durations in seconds.
 */
using UnityEngine;
using AlsaRa.Server;

public class UnbreakableScriptData : BaseScriptData
{
    [AbstractStorageField]
    public float[] TimeLength;
    [AbstractStorageField]
    public int TimesToHurt;

    [AbstractStorageField]
    public float TimeBetweenHurtsBeforeToReset;

    [AbstractStorageField]
    public float[] DamageReductionPercentPerLevel;


    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        description += "\n受 击 次 数 " + this.TimesToHurt.ToString();
        description += "\n降 低 受 到 的 伤 害 \n" + this.GetLevelBasedNumbers<float>(this.DamageReductionPercentPerLevel, "%");
        description += "\n持 续 " + this.GetLevelBasedNumbers<float>(this.TimeLength, null) + "秒 ";

        return description;
    }
}
