/*
 * Stores a release Range and shows it in the tooltip with a plus sign.
 */
using UnityEngine;
using AlsaRa.Server;

public class ReleasePetScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "\nRange: +" + this.Range.ToString();

		return description;
	}

    [AbstractStorageField]
	public float Range;
}
