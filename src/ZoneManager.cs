/*
 * A scene singleton that keeps zone objects under named root GameObjects and answers spatial
 * queries by walking those roots' direct children. Awake switches on one trap layout, chosen from
 * the active match id, and hands the game-completed trigger to the input manager. Start then
 * rescans the pathfinding graph. The waypoint pickers filter the children of a waypoint root by
 * distance, and the occupancy picker also by nearby creatures and blocked cells. Instances made
 * through CreateFromPrefab are parented by InsertToZone, so later creature and item queries can
 * find them. A separate list of world-event listeners is served by RaiseWorldEvent according to
 * event id.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;

public class ZoneManager : SingletonMonoBehaviour<ZoneManager>
{
    public GameObject CreaturesRoot;
    public GameObject TerrainRoot;
    public GameObject EnviromentRoot;
    public GameObject GroundItemsRoot;
    public GameObject TriggersRoot;
    public GameObject OtherInstances;
    public GameObject Traps;

    /// <summary>
    /// ClampToArenaBounds reads only the bottom-left corner as its minimum and the top-right corner
    /// as its maximum.
    /// </summary>
    public GameObject ArenaBounds_TopLeftCorner;
    public GameObject ArenaBounds_TopRightCorner;
    public GameObject ArenaBounds_BottomLeftCorner;
    public GameObject ArenaBounds_BottomRightCorner;

    public GameObject Waypoints;
    public GameObject GroupWaypoints;
    public GameObject LineFormationWaypoints;

    public GameObject[] CrowdThrowItemsToArenaFrom;

    /// <summary>
    /// World-level listeners, kept apart from the per-object listener lists in GameServerObject.
    /// </summary>
    List<GameServerObject.EventListenerData> GameObjectEventListeners = new List<GameServerObject.EventListenerData>();

    /// <summary>
    /// Checks only the direct children of TriggersRoot and returns the first component of type T it
    /// finds, or null.
    /// </summary>
    public T GetTrigger<T>() where T : MonoBehaviour
    {
        for (int i = 0; i < TriggersRoot.transform.childCount; i++)
        {
            T comp = TriggersRoot.transform.GetChild(i).GetComponent<T>();
            if (comp != null) return comp;
        }

        return null;
    }

    protected override void Awake()
    {
        base.Awake();

        // Traps is optional; zones without it skip the layout selection.
        if (Traps != null)
        {
            // The match id text is stripped of its three known prefixes and the remaining digits
            // are parsed, so "RomanMatch3" yields 3. Any other leftover text makes int.Parse
            // throw.
            int lvl = int.Parse(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId.ToString().Replace("GreekMatch", "").Replace("AfrikanMatch", "").Replace("RomanMatch", ""));
            // Converts the one-based level to a child index: level 3 selects child 2. A level
            // beyond the number of children makes GetChild throw.
            lvl--;

            // Every layout is switched off first, which leaves only the chosen one active.
            for (int i = 0; i < Traps.transform.childCount; i++)
            {
                Traps.transform.GetChild(i).gameObject.SetActive(false);
            }
            Traps.transform.GetChild(lvl).gameObject.SetActive(true);
        }


        // Assigns null if TriggersRoot has no GameCompletedTrigger child.
        SingletonMonoBehaviour<InputManager>.Instance.GameCompletedTriggerRef = GetTrigger<GameCompletedTrigger>();
    }

    /// <summary>
    /// The point moved inside the rectangle that the arena's bound corners mark.
    /// </summary>
    public Vector2 ClampToArenaBounds(Vector2 point)
    {
        // Each axis is clamped on its own: with corners (0,0) and (10,5), the point (12,-1)
        // becomes (10,0).
        return new Vector2(Mathf.Clamp(point.x, ArenaBounds_BottomLeftCorner.transform.position.x, ArenaBounds_TopRightCorner.transform.position.x), Mathf.Clamp(point.y, ArenaBounds_BottomLeftCorner.transform.position.y, ArenaBounds_TopRightCorner.transform.position.y));
    }

    /// <summary>
    /// Unity runs this Start after the Awake above, so the scan happens with the chosen trap layout
    /// already active.
    /// </summary>
    private void Start()
    {
        // Without a pathfinding engine in the scene, no scan takes place.
        if (SingletonMonoBehaviour<PathfindingEngine>.Instance != null)
            SingletonMonoBehaviour<PathfindingEngine>.Instance.ScanGraph();
    }

    /// <summary>
    /// Picks at random from waypoints that satisfy the distance bounds, do not share the caller's
    /// column, have no living creature on or heading to them, and are not blocked. If none
    /// qualifies, it returns any waypoint.
    /// </summary>
    public GameObject GetRandomWaypointWithNoGladiatorsOnIt(Creature me, float minDistanceFromSelf = 0, float maxDistanceToSelf = float.MaxValue)
    {
        // Find all the way points in the zone
        // Iterate all creatures
        // If a creature is near or if a creature's move destination is near on a waypoint, remove it from the list of available ones
        // After that get a random one from the list
        // Return it's GameObject

        List<GameObject> all_waypoints = new List<GameObject>();
        // A creature, or the destination of a moving creature, within 1.5 units marks a waypoint
        // as taken.
        float delta = 1.5f;
        float maxDeltaImposedByMyself_DoNotChooseSpawnpointThatsHuggingMe = 1;

        for (int waypointIndex = 0; waypointIndex < Waypoints.transform.childCount; waypointIndex++)
        {
            Vector2 wayPoint = Waypoints.transform.transform.GetChild(waypointIndex).position;
            bool is_occupied = false;

            if (Vector2.Distance(wayPoint, me.Position) > maxDistanceToSelf) continue;
            if (Vector2.Distance(wayPoint, me.Position) < minDistanceFromSelf) continue;
            // Rejects waypoints whose x lies within 1 unit of the caller's, whatever the y: with
            // the caller at x 4, a waypoint at x 4.6 is skipped.
            if (Mathf.Abs(me.Position.x - wayPoint.x) < maxDeltaImposedByMyself_DoNotChooseSpawnpointThatsHuggingMe) continue;



            // Each child of CreaturesRoot is expected to carry a Creature; the caller itself and
            // dead creatures do not count.
            for (int creatureIndex = 0; creatureIndex < CreaturesRoot.transform.childCount; creatureIndex++)
            {
                Creature c = CreaturesRoot.transform.GetChild(creatureIndex).GetComponent<Creature>();
                if (c == me) continue;
                if (c.State == StateId.Dead) continue;


                // If creature is near?
                Vector2 creaturePos = c.Position;
                // A moving creature is judged by where it is going, so a waypoint it is walking
                // toward counts as taken.
                if (c.State == StateId.Move)
                    creaturePos = c.MovementController.MovingTo;


                if (Vector2.Distance(creaturePos, wayPoint) <= delta)
                {
                    is_occupied = true;
                    break;
                }

                if (c.State == StateId.Move && c.MovementController.MovingTo == wayPoint)
                {
                    is_occupied = true;
                    break;
                }
            }

            // A waypoint the pathfinder marks as blocked is never free, whoever else is about.
            if (SingletonMonoBehaviour<PathfindingEngine>.Instance != null && SingletonMonoBehaviour<PathfindingEngine>.Instance.IsPositionBlocked(wayPoint))
            {
                is_occupied = true;
            }

            if (is_occupied == false)
                all_waypoints.Add(Waypoints.transform.GetChild(waypointIndex).gameObject);

        }

        if (all_waypoints.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index stays within
            // 0..Count-1.
            int random_index = Random.Range(0, all_waypoints.Count);
            return all_waypoints[random_index].gameObject; // no one is one it, so go there
        }

        // all of the waypoints are busy, so just pick one randomly
        int anyWaypointIndex = Random.Range(0, Waypoints.transform.childCount);
        return Waypoints.transform.GetChild(anyWaypointIndex).gameObject;
    }

    /// <summary>
    /// No occupancy check and no fallback. If no waypoint lies within the bounds, the index is 0
    /// into an empty list and the lookup throws, so callers need at least one waypoint in range.
    /// </summary>
    public GameObject GetRandomWaypoint(Creature me, float minDistanceFromSelf = 0, float maxDistanceToSelf = float.MaxValue)
    {

        List<GameObject> all_waypoints = new List<GameObject>();
        for (int waypointIndex = 0; waypointIndex < Waypoints.transform.childCount; waypointIndex++)
        {
            Vector2 wayPoint = Waypoints.transform.transform.GetChild(waypointIndex).position;

            if (Vector2.Distance(wayPoint, me.Position) > maxDistanceToSelf) continue;
            if (Vector2.Distance(wayPoint, me.Position) < minDistanceFromSelf) continue;
            all_waypoints.Add(Waypoints.transform.GetChild(waypointIndex).gameObject);
        }

        int random_index = Random.Range(0, all_waypoints.Count);
        return all_waypoints[random_index].gameObject;
    }

    /// <summary>
    /// Same as GetRandomWaypoint, but it measures from a given center over any waypoint root; it
    /// throws the same way when nothing lies within the bounds.
    /// </summary>
    public GameObject GetGroupRandomWaypoint(GameObject waypointList, Vector2 center, float minDistanceFromSelf = 0, float maxDistanceToSelf = float.MaxValue)
    {
        List<GameObject> list = new List<GameObject>();
        for (int waypointIndex = 0; waypointIndex < waypointList.transform.childCount; waypointIndex++)
        {
            Vector2 wayPoint = waypointList.transform.transform.GetChild(waypointIndex).position;

            if (Vector2.Distance(wayPoint, center) > maxDistanceToSelf) continue;
            if (Vector2.Distance(wayPoint, center) < minDistanceFromSelf) continue;
            list.Add(waypointList.transform.GetChild(waypointIndex).gameObject);
        }

        int random_index = Random.Range(0, list.Count);
        return list[random_index].gameObject;
    }

    public T CreateFromPrefabAndGetComponent<T>(GameObject prefab) where T : MonoBehaviour
    {
        // The clone keeps the prefab's position, and InsertToZone then parents it under the right
        // root.
        GameObject instance = Instantiate(prefab);
        InsertToZone(instance);

        // Null if the instance has no T component.
        return instance.GetComponent<T>();
    }

    public GameObject CreateFromPrefab(GameObject prefab)
    {
        GameObject instance = Instantiate(prefab);
        InsertToZone(instance);

        return instance;
    }

    /// <summary>
    /// Creatures are checked first, so an object with both client components goes under
    /// CreaturesRoot; anything else goes under OtherInstances. SetParent keeps the world position.
    /// </summary>
    public void InsertToZone(GameObject instance)
    {
        if (instance.GetComponent<CreatureClientObject>() != null)
        {
            instance.transform.SetParent(CreaturesRoot.transform);
            return;
        }

        if (instance.GetComponent<ItemClientObject>() != null)
        {
            instance.transform.SetParent(GroundItemsRoot.transform);
            return;
        }

        instance.transform.SetParent(OtherInstances.transform);
    }

    /// <summary>
    /// Depth-first from this manager's own transform, parents before children, including inactive
    /// objects, since GetChild and GetComponent both see them.
    /// </summary>
    public List<T> GetAllObjectsOfType<T>() where T : MonoBehaviour
    {
        List<T> ret = new List<T>();
        GetAllObjectsOfType(transform, ret);

        return ret;
    }

    void GetAllObjectsOfType<T>(Transform child, List<T> lista) where T : MonoBehaviour
    {
        T comp = child.GetComponent<T>();
        if (comp != null)
        {
            lista.Add(comp);
        }

        for (int i = 0; i < child.childCount; i++)
        {
            GetAllObjectsOfType(child.GetChild(i), lista);
        }
    }

    /// <summary>
    /// Returns the nearest attackable enemy by straight-line distance within range, or null. On
    /// equal distances the creature found first is kept, because only a strictly smaller distance
    /// replaces it.
    /// </summary>
    public Creature FindNearestEnemyInRangeThatCanBeAttacked(Creature attacker, float range)
    {
        Creature nearest_enemy = null;
        float nearest_enemy_length = float.MaxValue;

        for (int i = 0; i < CreaturesRoot.transform.childCount; i++)
        {
            Creature possible_enemy = CreaturesRoot.transform.GetChild(i).GetComponent<Creature>();
            IsNearestAndAvailableToBeAttacked(attacker, possible_enemy, ref range, ref nearest_enemy_length, ref nearest_enemy);

        }

        return nearest_enemy;
    }

    /// <summary>
    /// Updates the running best through its ref arguments. It skips inactive creatures and the
    /// attacker itself, and skips creatures that are not hostile by faction unless they carry
    /// IsEnemyToAll. Range is passed by ref but never changed.
    /// </summary>
    public void IsNearestAndAvailableToBeAttacked(Creature attacker,  Creature potentialEnemy, ref float range, ref float nearest_enemy_length, ref Creature nearest_enemy)
    {
        // activeSelf reads only the creature's own flag, not its parents'.
        if (potentialEnemy.gameObject.activeSelf == false) return;
        if (potentialEnemy == attacker) return;
        if (potentialEnemy.IsInModifiedState (ModifiedStateId.IsEnemyToAll) == false && SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(attacker.CreatureDataRef.FactionReference, potentialEnemy.CreatureDataRef.FactionReference) == false) return;

        float len = Vector2.Distance(attacker.Position, potentialEnemy.Position);

        if (len <= range && attacker.CanAttack(potentialEnemy))
        {
            if (nearest_enemy_length > len)
            {
                nearest_enemy_length = len;
                nearest_enemy = potentialEnemy;
            }
        }
    }

    /// <summary>
    /// The range is a box: horizontal and vertical offsets are tested separately, and the nearest
    /// candidate is then chosen by straight-line distance. With ranges 2 and 1, an offset of (1.5,
    /// 0.8) qualifies while (0.5, 1.2) does not, though the second is closer.
    /// </summary>
    public Creature FindNearestEnemyInRangeThatCanBeAttacked(Creature attacker, float horizontalRange, float verticalRange)
    {
        Creature nearest_enemy = null;
        float nearest_enemy_length = float.MaxValue;

        for (int i = 0; i < CreaturesRoot.transform.childCount; i++)
        {
            Creature possible_enemy = CreaturesRoot.transform.GetChild(i).GetComponent<Creature>();
            IsNearestAndAvailableToBeAttacked(attacker, possible_enemy,  horizontalRange, verticalRange, ref nearest_enemy_length, ref nearest_enemy);

        }

        return nearest_enemy;
    }

    public void IsNearestAndAvailableToBeAttacked(Creature attacker, Creature potentialEnemy, float horizontalRange, float verticalRange, ref float nearest_enemy_length, ref Creature nearest_enemy)
    {
        if (potentialEnemy.gameObject.activeSelf == false) return;
        if (potentialEnemy == attacker) return;
        if (potentialEnemy.IsInModifiedState(ModifiedStateId.IsEnemyToAll) == false && SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(attacker.CreatureDataRef.FactionReference, potentialEnemy.CreatureDataRef.FactionReference) == false) return;

        float len = Vector2.Distance(attacker.Position, potentialEnemy.Position);
        float absoluteHorizontalDistance = Mathf.Abs(attacker.Position.x - potentialEnemy.Position.x);
        float absoluteVerticalDistance = Mathf.Abs(attacker.Position.y - potentialEnemy.Position.y);

        if (absoluteHorizontalDistance <= horizontalRange && absoluteVerticalDistance <= verticalRange && attacker.CanAttack(potentialEnemy))
        {
            if (nearest_enemy_length > len)
            {
                nearest_enemy_length = len;
                nearest_enemy = potentialEnemy;
            }
        }
    }

    /// <summary>
    /// Duplicates are allowed; the same callback added twice is called twice.
    /// </summary>
    public void SubscribeToWorldEvent(GameServerObjectEventId eventId, OnEvenTriggeredDelegate callback)
    {
        GameObjectEventListeners.Add(new GameServerObject.EventListenerData()
        {
            EventId = eventId,
            Callback = callback
        });
    }

    /// <summary>
    /// Removes only the first listener registered for eventId, whichever callback it holds; any
    /// later ones for the same id stay.
    /// </summary>
    public void UnsubscribeWorldEvent(GameServerObjectEventId eventId)
    {
        for (int i = 0; i < GameObjectEventListeners.Count; i++)
        {
            if (GameObjectEventListeners[i].EventId == eventId)
            {
                GameObjectEventListeners[i].Callback = null;
                GameObjectEventListeners.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Calls each listener for eventId in subscription order, passing the raising object as sender.
    /// No object handler runs here, only the listeners in this list.
    /// </summary>
    public void RaiseWorldEvent(GameServerObject serverObject, GameServerObjectEventId eventId, GameObjectEventArgs eventArgs = null)
    {
        for (int i = 0; i < GameObjectEventListeners.Count; i++)
        {
            if (GameObjectEventListeners[i].EventId == eventId)
            {
                GameObjectEventListeners[i].Callback(serverObject, eventArgs);
            }
        }
    }
}
