/// <summary>
/// Singleton that makes the prefab database reachable from anywhere in the scene.
/// </summary>
public class GameDataManager : SingletonMonoBehaviour<GameDataManager>
{
    public PrefabDatabase PrefabDatabaseRef;
}
