/*
 * Empty ItemData subclass with a parameterless constructor and no fields of its own.
 */
using UnityEngine;
using System;
using AlsaRa.Server;

[Serializable]
public class SeedItemData : ItemData
{
	public SeedItemData()
    {

	}
    
}
