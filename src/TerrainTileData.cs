/*
 * WorldObjectData subclass with no fields of its own and an empty constructor.
 */
using UnityEngine;
using AlsaRa.Server;

public class TerrainTileData : WorldObjectData
{
	public TerrainTileData()
    {

	}

}
