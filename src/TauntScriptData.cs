/*
 * Stores per-level crowd favor loss values and shows them through GetLevelBasedNumbers with a
 * percent suffix.
 */
using UnityEngine;
using AlsaRa.Server;

public class TauntScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "\n观 众 支 持 ： " + this.GetLevelBasedNumbers<int>(this.CrowdFAvorToLosePer, "%");

		return description;
	}

	[AbstractStorageField]
	public int[] CrowdFAvorToLosePer ;
}
