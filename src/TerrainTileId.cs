/// <summary>
/// The kinds of terrain tile.
/// </summary>
public enum TerrainTileId
{
}
