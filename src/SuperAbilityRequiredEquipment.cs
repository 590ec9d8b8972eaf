/*
 * Serializable holder of a single equipment slot id.
 */
using System;

[Serializable]
public class SuperAbilityRequiredEquipment
{
    public EquipmentSlotId Slot;
}
