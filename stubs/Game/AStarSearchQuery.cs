// Stand-in for the A* path-finding package: one path query, answered by PathfindingEngine.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path asked for from Start to End; PathfindingEngine fills it in on its next update.
/// </summary>
public class AStarSearchQuery
{
    public Vector2 Start;
    public Vector2 End;
    public bool IsPathComputed;
    public bool PathFound;
    public List<Vector3> VectorPath = new List<Vector3>();
}
