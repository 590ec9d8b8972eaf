/// <summary>
/// Spawn payload for an ability recipe, adding the ability's asset and its charges.
/// </summary>
public class InstanceAbilityRecipe_Data : InstanceSpawn_Data
{
    public AssetId AbilityAssetId;
    public int Charges;
}
