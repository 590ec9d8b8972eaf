using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data of a piece of equipment: the bonuses it gives its wearer and the clothing textures drawn
/// on the gladiator when worn.
/// </summary>
[Serializable]
public class EquipmentItemData : ItemData
{
    /// <summary>
    /// One texture drawn over the attachment of a skeleton slot whose name ends with AttachmentName.
    /// </summary>
    [Serializable]
    public class ClothingPiece
    {
        public string Slot;
        public string AttachmentName;
        public Texture2D Texture;
    }

    [AbstractStorageField]
    public EquipmentClass Class;

    [AbstractStorageField]
    public float BonusDamage;

    [AbstractStorageField]
    public int BonusHealth;

    [AbstractStorageField]
    public float BonusMovement;

    /// <summary>
    /// Seconds added to the ultimate.
    /// </summary>
    [AbstractStorageField]
    public float BonusUltimateSlot;

    /// <summary>
    /// A shield blocks a share of the damage rolled between these percentages; 0 for no shield.
    /// </summary>
    [AbstractStorageField]
    public float ShieldDamageBlockPercentageMin;

    [AbstractStorageField]
    public float ShieldDamageBlockPercentageMax;

    public List<ClothingPiece> ClothingPieces = new List<ClothingPiece>();
}
