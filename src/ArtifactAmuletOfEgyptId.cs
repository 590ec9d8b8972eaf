/// <summary>
/// The amulets of the amulet store; None when no amulet is worn.
/// </summary>
public enum ArtifactAmuletOfEgyptId
{
    None,
    ExtraGoldAmulet,
    BonusSkillPoint,
    BonusStartingEnergy,
    ExtraTimeForGods,
    TheChosenOne
}
