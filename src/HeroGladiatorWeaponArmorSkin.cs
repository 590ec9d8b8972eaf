/*
 * Serializable skin record with textures, a thumbnail, a model scale, unlock match, cost, level
 * and health, plus grouped subskins and always-active parts.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroGladiatorWeaponArmorSkin : WorldObjectData, IAbstractStorageDataClass
{
    public string TemplateId;

    public Texture2D[] Textures;

    public Texture2D ThumbnailIcon;

    public float ModelScale = 1f;

    public PlayerProfile.MatchId UnlocksAfterMatch;

    public HeroGladiatorGroupSubskin[] Subskins;

    public HeroGladiatorSubskin AlwaysActiveSkinParts;

    public int Health;

    public int Cost;

    public int Level;
}
