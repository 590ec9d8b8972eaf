/*
 * Stores a heal Amount, default 2, which shows in the tooltip as Health: +2 until it is changed.
 */
using UnityEngine;
using AlsaRa.Server;

public class MassHealScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "Health: +" + this.Amount.ToString();

		return description;
	}

	[AbstractStorageField]
	public int Amount = 2;
}
