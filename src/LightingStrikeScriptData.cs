/*
 * Stores a single Damage value and shows it as the only tooltip line, after a fixed label.
 */
using UnityEngine;
using AlsaRa.Server;

public class LightingStrikeScriptData : BaseScriptData
{
    [AbstractStorageField]
	public int Damage;

	public override string GetTooltipDescription()
    {
		string description = string.Empty;

        description += "伤 害 ： " + this.Damage.ToString();

		return description;
	}

}
