/*
 * Spear throw settings: projectile prefab, throw type, a range that defaults to float.MaxValue,
 * and stored damage given as a percent (default 100) or as a flat amount.
 */
using UnityEngine;
using AlsaRa.Server;

public class ThrowSpearScriptData : BaseScriptData
{
	public override string GetTooltipDescription()
    {
		string description = string.Empty;

        // A flat damage of 0 means the percent is shown instead. Example: flat 0 shows 100%, while
        // flat 5 shows 5.
        if (this.DamageFlat == 0)
        {
            description += "\n武 器 伤 害 ： " + this.DamagePercent.ToString() + "%";
        }
        else
        {
            description += "\n武 器 伤 害 ： " + this.DamageFlat.ToString();
        }

		return description;
	}

    public GameObject ProjectilePrefab;

    [AbstractStorageField]
    public int DamagePercent = 100;
    [AbstractStorageField]
    public int DamageFlat;

    public ProjectileType ThrowType;

    public float Range = float.MaxValue;
}
