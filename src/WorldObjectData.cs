/*
 * Base Unity component for world object data: prefab name and path, display name, description,
 * localized strings, availability flag and asset id; subclasses override GetIcon, which returns
 * null here.
 */
using UnityEngine;

public class WorldObjectData : MonoBehaviour, IAbstractStorageDataClass {
	[AbstractStorageField] public string PrefabName;
	[AbstractStorageField] public string PrefabPath;
	[AbstractStorageField] public string DisplayName = "Nameless";
	[AbstractStorageField][TextArea(3, 10)]public string BasicDescription;
	
	public LocalizedPropertyString LocalizedDisplayName;
	public LocalizedPropertyString LocalizedDescription;

	[AbstractStorageField] public bool IsNoLongerAvailableInTheGame;
	[AbstractStorageField] public AssetId UniqueAssetId;
	
	public virtual Texture2D GetIcon() { return null; }
}
