/*
 * Stored high-morale tuning: kills in a row needed to enter it (6), damage amplify percent (20),
 * and the longest stay in it in seconds (5). The tooltip is empty.
 */
using UnityEngine;
using AlsaRa.Server;

public class MoraleScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		return description;
	}

	[AbstractStorageField]
	public int KillsInRowToEnterHighMorale = 6;

	[AbstractStorageField]
	public float DamagePercentAmplify = 20f;

	[AbstractStorageField]
	public float MaxTimeToStayInHighMorale = 5f;

}
