/// <summary>
/// The main state of a creature.
/// </summary>
public enum StateId
{
    Stopped,
    Move,
    DirectionalMove,
    Attack,
    UseAbility,
    Hurt,
    Stunned,
    FlyFall,
    Dead
}
