/// <summary>
/// The gods whose bonus a campaign can hold.
/// </summary>
public enum TempleGodId
{
    None
}
