/*
 * Stores SomeValue, default 1, and shows it in the tooltip after a plus sign.
 */
using UnityEngine;
using AlsaRa.Server;

public class QuickFeetScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "\nSomeValue: +" + this.SomeValue.ToString();

		return description;
	}

    [AbstractStorageField]
	public int SomeValue = 1;
}
