/// <summary>
/// How a creature attacks.
/// </summary>
public enum AttackType
{
    Melee
}
