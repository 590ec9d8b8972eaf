/*
 * Serializable WorldObjectData subtype that adds no fields or behaviour.
 */
using System;
using AlsaRa.Server;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ProjectileData : WorldObjectData
{
}
