/*
 * Script data whose tooltip shows the per-level values of EnergySlots under a Stamina heading.
 */
using UnityEngine;

public class AthleticsScriptData : BaseScriptData
{
    [AbstractStorageField]
    public int[] EnergySlots;

    public override string GetTooltipDescription()
    {
        return string.Empty + "\nStamina\n" + GetLevelBasedNumbers<int>(EnergySlots);
    }
}
