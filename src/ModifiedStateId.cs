/// <summary>
/// States that modify a creature beside its main state; a creature can be in several.
/// </summary>
public enum ModifiedStateId
{
    Blocking,
    IsRunning,
    RollDodge,
    Invisible,
    Invulnerable,
    CannotBeHurt,
    CannotBeStuned,
    CannotBeAttacked,
    CannotFlyfall,
    CannotBeIssuedCommandsFromPlayerOrAI,
    DisabledMovement,
    ImmuneToPushDirection,
    HighMorale,
    IsEnemyToAll,
    MagicalImmunity
}
