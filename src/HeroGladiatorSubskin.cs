/*
 * Serializable skin part: a preview texture, its textures and a default flag.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroGladiatorSubskin
{
    public Texture2D PreviewOnGladiator;

    public Texture2D[] Textures;

    public bool IsDefault;
}
