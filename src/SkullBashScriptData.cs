/*
 * Stores SomeValue, default 1, shown in the tooltip as SomeValue: +1 unless changed.
 */
using UnityEngine;
using AlsaRa.Server;

public class SkullBashScriptData : BaseScriptData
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
