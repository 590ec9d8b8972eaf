using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The numbers a creature fights with: health, energy, speed, weapon damage and reach, and the
/// share of damage its shield blocks.
/// </summary>
[Serializable]
public class CreatureAttributes
{
    public CreatureType CreatureTypeId;

    public float Health = 100f;
    public float MaxHealth = 100f;

    /// <summary>
    /// Abilities spend energy by their EnergySlotCost; it refills at EnergyRegenerationPerSecond.
    /// </summary>
    public float Energy = 3f;
    public float MaxEnergy = 3f;
    public float EnergyRegenerationPerSecond = 0.25f;

    public float MovementSpeed = 2.5f;

    /// <summary>
    /// A basic attack rolls between MinDamage and MaxDamage, then adds TotalBonusPercentDamage
    /// percent of the roll.
    /// </summary>
    public float MinDamage = 1f;
    public float MaxDamage = 2f;
    public float TotalBonusPercentDamage;

    /// <summary>
    /// How far a basic attack reaches to the front, and up or down.
    /// </summary>
    public float HorizontalRange = 1.5f;
    public float VerticalRange = 0.4f;

    public float ShieldDamageBlockPercentageMin;
    public float ShieldDamageBlockPercentageMax;

    /// <summary>
    /// The sounds the shield makes when a weapon hits it.
    /// </summary>
    public AudioClip[] ShieldMaterial;
    public AudioClip InitiateAttackClip;

    public string[] WeaponAttackAnimations;
    public List<EquipmentClass> EquipmentClasses = new List<EquipmentClass>();

    /// <summary>
    /// No energy left for even the cheapest ability.
    /// </summary>
    public bool IsExhausted
    {
        get { return Energy < 1f; }
    }

    /// <summary>
    /// The share of a blocked hit that the shield stops, rolled between its two percentages.
    /// </summary>
    public float GetRandomBlockChance()
    {
        return UnityEngine.Random.Range(ShieldDamageBlockPercentageMin, ShieldDamageBlockPercentageMax);
    }

    /// <summary>
    /// Takes every value of the other attributes; the lists are copied, not shared.
    /// </summary>
    public void CopyFrom(CreatureAttributes other)
    {
        foreach (FieldInfo field in typeof(CreatureAttributes).GetFields())
        {
            field.SetValue(this, field.GetValue(other));
        }
        EquipmentClasses = new List<EquipmentClass>(other.EquipmentClasses);
    }
}
