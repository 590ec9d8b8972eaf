/*
 * Stores TimesToCheat, default 1, and shows it in the tooltip as a Charges line.
 */
using UnityEngine;
using AlsaRa.Server;

public class MalignentStrikeScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "Charges: " + this.TimesToCheat.ToString();

		return description;
	}

    [AbstractStorageField]
	public int TimesToCheat = 1;
}
