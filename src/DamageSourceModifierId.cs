/// <summary>
/// What modifies a source of damage.
/// </summary>
public enum DamageSourceModifierId
{
    CriticalStrike,
    PiercesBlock
}
