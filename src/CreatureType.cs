/// <summary>
/// The kind of creature.
/// </summary>
public enum CreatureType
{
    Normal,
    Boss
}
