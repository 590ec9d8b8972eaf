/*
 * Stores per-level durations and shows them through GetLevelBasedNumbers with no suffix, followed
 * by the seconds label.
 */
using UnityEngine;
using AlsaRa.Server;

public class ThickSkinScriptData : BaseScriptData
{
    [AbstractStorageField]
    public float[] TimeLength;
   

    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        description += "\n持 续 " + this.GetLevelBasedNumbers<float>(this.TimeLength, null) + "秒 ";

        return description;
    }
}
