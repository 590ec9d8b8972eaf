/// <summary>
/// Which way a creature faces.
/// </summary>
public enum CreatureForwardDirectionId
{
    None,
    Left,
    Right
}
