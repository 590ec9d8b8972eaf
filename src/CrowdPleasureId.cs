/// <summary>
/// What the crowd reacts to.
/// </summary>
public enum CrowdPleasureId
{
    Hit,
    Kill,
    BackstabKill,
    Decapitation,
    BlockAttack,
    MultiDodgeWithRoll,
    HeroHurt,
    HeroFallDown,
    HeroDoubleKill,
    HeroTripleKillAndAbove,
    Exhausted,
    PitHole
}
