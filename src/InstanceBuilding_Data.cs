/// <summary>
/// Spawn payload for a building, adding whether construction is complete and the deposit for each
/// material.
/// </summary>
public class InstanceBuilding_Data : InstanceSpawn_Data
{
    public bool IsConstructionCompleted;

    public int[] DepositPerMaterial;
}
