/*
 * Extends Item with the creature attributes held in AttributesToAdd.
 */
using System;
using UnityEngine;

namespace AlsaRa.Server
{
    [Serializable]
    public class EquipableItem : Item
    {
        public CreatureAttributes AttributesToAdd;
    }
}
