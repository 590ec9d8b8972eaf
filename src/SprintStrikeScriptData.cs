/*
 * Sprint strike tuning in which only SomeValue is stored and shown. The skite, throw, damage
 * timing and animation values, and the ability to find in memory and cast, are plain fields.
 */
using UnityEngine;
using AlsaRa.Server;

public class SprintStrikeScriptData : BaseScriptData
{
    [AbstractStorageField]
	public int SomeValue = 1;

    public float OwnerSkiteSpeed = 3f ;

    public float OwnerSkiteDistance = 1f ;

    public float ApplyDamageTimerMultiplier = 0.3f ;


    public float ThrowSkiteSpeed = 3f ;
    public float ThrowSkiteDistance = 1f ;

    public string AttackAnimationName;
    public float AttackAnimationSpeed;
    public bool ThrowThemOnGround;

    public AbilityData AbilityToFindInMemoryAndCast;

    public override string GetTooltipDescription()
    {
		string description = string.Empty;

		description += "\nSomeValue: +" + this.SomeValue.ToString();

		return description;
	}
}
