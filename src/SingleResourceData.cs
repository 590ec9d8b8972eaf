/// <summary>
/// Describes a harvestable resource: the item it yields, how it is extracted, per-harvest yield,
/// harvests before depletion, and regeneration timing. IsItemUsableForExtraction checks a tool item
/// against the extraction method.
/// </summary>
[System.Serializable]
public class SingleResourceData : IAbstractStorageDataClass
{
	[AbstractStorageField]
	public ItemData ResourceItem;

	[AbstractStorageField]
	public bool IsRegenerativeResource;

	[AbstractStorageField]
	public HowIsTheResourceHarvestedId ExtractMethod;

	/// <summary>
	/// Min and max both default to 1, so a harvest yields one unit unless edited.
	/// </summary>
	[AbstractStorageField]
	public IntMinMaxVariable ResourceAmountPerHarvest = new IntMinMaxVariable
	{
		Min = 1,
		Max = 1
	};

	/// <summary>
	/// Defaults to a single harvest before the resource is depleted.
	/// </summary>
	[AbstractStorageField]
	public IntMinMaxVariable TimesCanBeHarvestedBeforeIsDepleted = new IntMinMaxVariable
	{
		Min = 1,
		Max = 1
	};

	/// <summary>
	/// Defaults to exactly 60 seconds, since min and max are equal.
	/// </summary>
	[AbstractStorageField]
	public IntMinMaxVariable RegenerationTimerInSeconds = new IntMinMaxVariable
	{
		Min = 60,
		Max = 60
	};

	/// <summary>
	/// Each extraction method accepts exactly one item family; WoodChopping, for example, needs an
	/// item in the Axes family. Any method without a case here falls through to false.
	/// </summary>
	public bool IsItemUsableForExtraction(ItemData item)
	{
		switch (ExtractMethod)
		{
		case HowIsTheResourceHarvestedId.Mining:
			if (item.HasFamily(ItemFamilyId.Pickaxes))
			{
				return true;
			}
			break;
		case HowIsTheResourceHarvestedId.SkinDeadBody:
			if (item.HasFamily(ItemFamilyId.Knifes))
			{
				return true;
			}
			break;
		case HowIsTheResourceHarvestedId.UseLiquidContainer:
			if (item.HasFamily(ItemFamilyId.LiquidContainer))
			{
				return true;
			}
			break;
		case HowIsTheResourceHarvestedId.UseShearingTools:
			if (item.HasFamily(ItemFamilyId.ShearingTools))
			{
				return true;
			}
			break;
		case HowIsTheResourceHarvestedId.WoodChopping:
			if (item.HasFamily(ItemFamilyId.Axes))
			{
				return true;
			}
			break;
		}
		return false;
	}
}
