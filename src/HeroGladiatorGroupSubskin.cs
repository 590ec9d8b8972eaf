/*
 * Serializable group of subskin parts, keyed by a string group id.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroGladiatorGroupSubskin
{
    public string GroupId;

    public HeroGladiatorSubskin[] SkinParts;
}
