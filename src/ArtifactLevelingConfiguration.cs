/// <summary>
/// The leveling of one artifact: its id and the stars it has collected while worn.
/// </summary>
public class ArtifactLevelingConfiguration : IAbstractStorageDataClass
{
    [AbstractStorageField]
    public ArtifactAmuletOfEgyptId Id;
    [AbstractStorageField]
    public int StarsCollected;
}
