/*
 * Component storing a placed object's 2D position, a client-server identifier and the prefab asset
 * id to load, all storage-marked.
 */
using UnityEngine;

public class WorldObjectInstanceData : MonoBehaviour, IAbstractStorageDataClass
{
	[AbstractStorageField]
	public float PositionX;

	[AbstractStorageField]
	public float PositionY;

	[AbstractStorageField]
	public ClientServerUniqueId Identifier;

	[AbstractStorageField]
	public AssetId PrefabAssetIdToLoad;
}
