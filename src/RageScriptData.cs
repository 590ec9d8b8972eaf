/*
 * Stores a damage bonus (default 1) and a missing health amount (default 3), each printed with a
 * plus sign on its own tooltip line.
 */
using UnityEngine;
using AlsaRa.Server;

public class RageScriptData : BaseScriptData
{

	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "\n额 外 伤 害 ： +" + this.DamageBonus.ToString();
		description += "\n损 失 生 命 值 ： +" + this.MissingHealthPoints.ToString();

		return description;
	}

	[AbstractStorageField]
	public int DamageBonus = 1;

	[AbstractStorageField]
	public int MissingHealthPoints = 3;
}
