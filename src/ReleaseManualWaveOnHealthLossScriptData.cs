/*
 * Stores the health percents that trigger a wave; the tooltip is empty.
 */
using UnityEngine;
using AlsaRa.Server;

public class ReleaseManualWaveOnHealthLossScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		return description;
	}

    [AbstractStorageField]
	public int[] HealthPercentToTrigger;
}
