// Stand-in for the A* path-finding package: the graph is the set of solid colliders found by
// ScanGraph; a path is the straight line from start to end, found when no solid collider covers
// the end point.
using System.Collections.Generic;
using UnityEngine;

public class PathfindingEngine : SingletonMonoBehaviour<PathfindingEngine>
{
    private List<Collider2D> Obstacles = new List<Collider2D>();
    private List<AStarSearchQuery> Queries = new List<AStarSearchQuery>();

    /// <summary>
    /// Collects every enabled solid (non-trigger) collider of the scene.
    /// </summary>
    public void ScanGraph()
    {
        Obstacles.Clear();
        foreach (GameObject root in Engine.RootObjects)
        {
            foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>())
            {
                if (c.enabled && !c.isTrigger)
                {
                    Obstacles.Add(c);
                }
            }
        }
    }

    public bool IsPositionBlocked(Vector2 position)
    {
        foreach (Collider2D c in Obstacles)
        {
            if (c && c.OverlapPoint(position))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The query is computed on the engine's next update, as the package does in its own thread.
    /// </summary>
    public AStarSearchQuery SearchAsync(Vector2 start, Vector2 end)
    {
        AStarSearchQuery query = new AStarSearchQuery { Start = start, End = end };
        Queries.Add(query);
        return query;
    }

    /// <summary>
    /// The caller has read the result: the engine forgets the query.
    /// </summary>
    public void CompleteAsyncPathQuery(AStarSearchQuery query)
    {
        Queries.Remove(query);
    }

    void Update()
    {
        foreach (AStarSearchQuery query in Queries)
        {
            if (!query.IsPathComputed)
            {
                query.PathFound = !IsPositionBlocked(query.End);
                if (query.PathFound)
                {
                    query.VectorPath.Add(query.Start);
                    query.VectorPath.Add(query.End);
                }
                query.IsPathComputed = true;
            }
        }
    }
}
