/*
 * Instance data for one terrain block: its tile id and grid cell.
 */
using AlsaRa.Server;
using UnityEngine;

public class TerrainBlockInstanceData : WorldObjectInstanceData
{
    public TerrainTileId TileId;

    public GridCell GridPosition;
}
