using System;

/// <summary>
/// A cell of the terrain grid.
/// </summary>
[Serializable]
public struct GridCell
{
}
