/// <summary>
/// The tutorials.
/// </summary>
public enum TutorialId
{
    Movement,
    WinFavorOfCrownd,
    LearnAboutAmulets,
    LearnAboutCombatTraining
}
