/*
 * Lightning storm settings, none of them marked AbstractStorageField. The tooltip has four lines,
 * each starting with a newline: the interval range with a seconds label, the range, the damage
 * range and the maximum bolts.
 */
using UnityEngine;
using AlsaRa.Server;

public class LightingStormScriptData : BaseScriptData
{

	public override string GetTooltipDescription()
    {
		string description = string.Empty;

		// Example: LightingIntervalMin 1.5 and LightingIntervalMax 3 print as 1.5-3, followed by
		// the seconds label.
		description += "\nIntervals: " + this.LightingIntervalMin.ToString() + "-" + this.LightingIntervalMax.ToString() + "秒 ";
		description += "\nRange: " + this.MaxRange.ToString();
        description += "\n伤 害 ： " + this.MinDamage.ToString() + "-" + this.MaxDamage.ToString();
		description += "\nMax Bolts: " + this.MaxBolts.ToString();

		return description;
	}

	public float LightingIntervalMin;
	public float LightingIntervalMax;
    public int MinDamage = 1;
    public int MaxDamage = 2;
	public float MaxRange;
	public int MaxBolts;

}
