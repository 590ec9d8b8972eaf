/// <summary>
/// The races of a gladiator.
/// </summary>
public enum GladiatorRaceId
{
    Greek,
    African,
    Egyptian,
    Gaul
}
