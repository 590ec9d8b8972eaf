/// <summary>
/// Extra information on a pad button event.
/// </summary>
public enum GamepadButtonSpecialId
{
    None
}
