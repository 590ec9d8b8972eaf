/*
 * Store entry asset holding an icon, a cost with its currency, a category, a display name and a
 * numeric asset id.
 */
using UnityEngine;

[System.Serializable]
public class MicrotransactionData : ScriptableObject, IAbstractStorageDataClass
{
	public Texture2D Icon;

	[AbstractStorageField]
	public int CurrencyCost;

	[AbstractStorageField]
	public long UniqueAssetId;

	[AbstractStorageField]
	public string DisplayName;
	
	[AbstractStorageField]
	public StoreCategoryId Category;

	[AbstractStorageField]
	public StoreCurrencyId CurrencyType;
	
	/// <summary>
	/// Unity calls Reset when the asset is created or reset in the editor; the id becomes the
	/// current local time in DateTime binary form.
	/// </summary>
	private void Reset()
	{
		this.UniqueAssetId = System.DateTime.Now.ToBinary();
	}
}
