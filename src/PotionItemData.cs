/*
 * Serializable ItemData subtype that adds no fields or behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class PotionItemData : ItemData
{
}
