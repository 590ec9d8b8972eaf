/*
 * Empty WorldObjectData subclass that adds only a parameterless constructor.
 */
using UnityEngine;

public class TerrainBlockData : WorldObjectData
{
	public TerrainBlockData()
    {

	}

}
