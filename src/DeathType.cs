/// <summary>
/// How a creature died.
/// </summary>
public enum DeathType
{
    Killed,
    FallInsidePit,
    Surrender
}
