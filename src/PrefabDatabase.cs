/*
 * A ScriptableObject asset that lists prefab entries, each with a Resources path, an asset id and
 * a name, plus faction relationship data. Lookups scan the list by id or path. An entry can load
 * its prefab from Resources, either to read a component or to create a scene instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PrefabDatabase : ScriptableObject
{
    [System.Serializable]
    public class WorldPrefabData
    {

        public string AssetPath;
        public AssetId UniqueAssetId;
        public string PrefabName;

        public T LoadComponentFromGameObject<T>() where T : MonoBehaviour
        {
            // Resources.Load returns null for an unknown path, and GetComponent on that null
            // throws.
            return Resources.Load<GameObject>(AssetPath).GetComponent<T>();
        }

        public GameObject LoadGameObjectAndCreateInstance()
        {
            // Each call loads the prefab and creates a new, unparented instance.
            return Instantiate(Resources.Load<GameObject>(AssetPath));
        }
    }

    public string ServerExportDirectory;
    public List<WorldPrefabData> Prefabs = new List<WorldPrefabData>();
    public FactionRelationshipData FactionsData;

    /// <summary>
    /// Linear scan by the id's numeric value; with duplicates the first entry wins, and null means
    /// no match.
    /// </summary>
    public WorldPrefabData GetPrefab(long uniqueAssetId)
    {
        for (int i = 0; i < Prefabs.Count; i++)
        {
            if (Prefabs[i].UniqueAssetId.Id == uniqueAssetId)
                return Prefabs[i];
        }

        return null;
    }

    public WorldPrefabData GetPrefab(AssetId uniqueAssetId)
    {
        for (int i = 0; i < Prefabs.Count; i++)
        {
            if (Prefabs[i].UniqueAssetId == uniqueAssetId)
                return Prefabs[i];
        }

        return null;
    }

    /// <summary>
    /// Exact, case-sensitive match on the Resources path; null when nothing matches.
    /// </summary>
    public WorldPrefabData GetPrefab(string prefabPath)
    {
        for (int i = 0; i < Prefabs.Count; i++)
        {
            if (Prefabs[i].AssetPath == prefabPath)
                return Prefabs[i];
        }

        return null;
    }

}
