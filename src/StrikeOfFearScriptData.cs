/*
 * Fear strike settings with only TotalAttacks stored, next to the fear time and the minimum number
 * of attacks; the tooltip is empty.
 */
using UnityEngine;
using AlsaRa.Server;

public class StrikeOfFearScriptData : BaseScriptData
{
    public float FearTime;
    public int MinAttacksToTrigger;
    [AbstractStorageField]
    public int TotalAttacks;

    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        return description;
    }
}
