/*
 * Jump attack settings: the per-level damage factor, block piercing and stun immunity arrays are
 * stored, while the animation, skite, delay and running bonus are plain fields.
 */
using UnityEngine;
using AlsaRa.Server;

public class PowerJumbAttackScriptData : BaseScriptData
{
    
    [AbstractStorageField]
    public int[] DamageFactor;
    [AbstractStorageField]
    public bool[] PiercesBlock;
    [AbstractStorageField]
    public bool[] ImmuneToStunAndHurt;

    public string AttackAnimation;

    public float OwnerSkiteSpeed = 3f;

    public float OwnerSkiteDistance = 1f;
   
    public float BonusDamagePercentIfRunning;

    public float DelayToSkite;

    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        // Only DamageFactor[0] is shown, so the array needs at least one entry. Example: 50 with a
        // running bonus of 25 prints +50% and +25%.
        description += "\n造 成 +" + this.DamageFactor[0].ToString() + "% 伤 害 ";

        description += "\nII级 时 跳 跃 免 疫 眩 晕 ";

        description += "\n\n+" + this.BonusDamagePercentIfRunning.ToString() + "% 额 外 伤 害 （ 奔 跑 时 ） ";

        return description;
    }
}
