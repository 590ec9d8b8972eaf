/// <summary>
/// The buttons of a pad.
/// </summary>
public enum GamepadButtonId
{
    Unknown,
    A_or_CROSS,
    B_or_CIRCLE,
    X_or_SQUARE,
    Y_or_TRIANGLE,
    LEFTBUMPER,
    RIGHTBUMPER,
    LeftTriggerButton_or_ZL,
    RightTriggerButton_or_ZR,
    SELECT,
    START,
    UP,
    DOWN,
    LEFT,
    RIGHT
}
