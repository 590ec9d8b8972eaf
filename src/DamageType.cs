/// <summary>
/// The kind of damage.
/// </summary>
public enum DamageType
{
    Physical,
    Divine
}
