/// <summary>
/// The difficulty of a campaign.
/// </summary>
public enum ProfileDifficultyId
{
    Easy,
    Normal,
    Lion
}
