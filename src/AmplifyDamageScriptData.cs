/*
 * Script data that raises damage by a percent and a raw amount, optionally only for the listed
 * damage types. IsDamageTypeIncluded tests one type against that list, and GetTooltipDescription
 * builds the matching text from the same fields.
 */
using AlsaRa.Server;
using UnityEngine;

public class AmplifyDamageScriptData : BaseScriptData
{
    public int AmountInPercent;

    public int AmountInRawDamage;

    public DamageType[] DamageType;

    public bool IsDamageTypeIncluded(DamageType damageType)
    {
        // A null or empty list means no restriction, so every damage type matches.
        if (DamageType == null || DamageType.Length == 0)
        {
            return true;
        }
        for (int i = 0; i < DamageType.Length; i++)
        {
            if (DamageType[i] == damageType)
            {
                return true;
            }
        }
        return false;
    }

    public override string GetTooltipDescription()
    {
        string description = string.Empty;
        // When both amounts are set, both are shown, e.g. 10 and 5 give "+10% +5".
        if (AmountInPercent != 0)
        {
            description = "+" + AmountInPercent + "% ";
        }
        if (AmountInRawDamage != 0)
        {
            description += "+" + AmountInRawDamage + " ";
        }
        // With no types listed, the text ends generically: 10% alone gives "+10% damage
        // amplification", and both amounts at zero give just "damage amplification".
        if (DamageType == null || DamageType.Length == 0)
        {
            description += "damage amplification";
        }
        else
        {
            // Types follow the amounts, e.g. "+5 Fire, Ice amplification".
            for (int i = 0; i < DamageType.Length; i++)
            {
                description += DamageType[i];
                if (i + 1 < DamageType.Length)
                {
                    description += ", ";
                }
            }
            description += " amplification";
        }
        return description;
    }
}
