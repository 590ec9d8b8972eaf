/*
 * Weapon stats, all stored: damage type, attack animation names, a damage range of 1 to 2, the
 * melee attack type, a horizontal range of 1.5 and an attack speed modifier of 1 by default.
 */
using UnityEngine;
using System;

[Serializable]
public class WeaponItemData : EquipmentItemData
{

	[AbstractStorageField]
	public DamageType DamageTypeId ;	
	[AbstractStorageField]
	public string[] WeaponAttackAnimations ;

	[AbstractStorageField]
	public float MinDamage = 1 ;

	[AbstractStorageField]
	public float MaxDamage = 2 ;

	[AbstractStorageField]
	public AttackType AttackTypeId = AttackType.Melee ;
	
	[AbstractStorageField]
	public float HorizontalRange = 1.5f ;

    [AbstractStorageField]
    public float WeaponAttackSpeedModifier = 1.0f;
}
