/*
 * Shield bash tuning: the per-level stun length and the bash range are stored, while knockback,
 * speeds, distances, animation speed and block percent are plain fields.
 */
using UnityEngine;
using AlsaRa.Server;

public class ShieldBashScriptData : BaseScriptData
{
    [AbstractStorageField]
    public float[] StunLength;
    public bool Knockback;
    public bool OwnerSkitesOnGround;
    [AbstractStorageField]
    public float BashRange = 1f;
    public float Speed = 4f;
    public float PushBackDistance = 2f;
    public float OwnerSkiteSpeed = 3f;
    public float OwnerSkiteDistance = 1f;
    public float BashAnimationSpeed = 1f;
    public float DamageBlockPercent = 100f;

    public override string GetTooltipDescription()
    {
        string description = string.Empty;

        // StunLength goes through GetLevelBasedNumbers with no suffix, and the seconds label
        // follows it.
        description += "\n持 续 时 间 ： " + this.GetLevelBasedNumbers<float>(this.StunLength, null) + "秒 ";
        description += "\nRange: " + this.BashRange.ToString();

        return description;
	}
}
