/// <summary>
/// A listener of a pad's button: which button, the pad, and any extra information.
/// </summary>
public delegate void OnGamepadButtonEvent(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId);
