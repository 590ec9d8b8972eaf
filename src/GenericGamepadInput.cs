/*
 * Each frame polls eight joystick buttons and raises down, held and up for each, then reads both
 * sticks, the arrow pad and the triggers. The arrow pad and triggers have no buttons of their own,
 * so each frame's value is compared with the one stored from the frame before to raise button down
 * and up events.
 */
using UnityEngine;

/// <summary>
/// A pad read through the engine's generic joystick buttons and axes: buttons 0-7 are A, B, X,
/// Y, the bumpers, Select and Start; axes 6 and 7 are the arrow pad, 9 and 10 the triggers.
/// </summary>
public class GenericGamepadInput : GamepadInput
{
    /// <summary>
    /// Paired by index with ButtonIds, so both arrays must keep the same length and order.
    /// </summary>
    static readonly KeyCode[] ButtonKeys =
    {
        KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3,
        KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton6, KeyCode.JoystickButton7
    };

    static readonly GamepadButtonId[] ButtonIds =
    {
        GamepadButtonId.A_or_CROSS, GamepadButtonId.B_or_CIRCLE, GamepadButtonId.X_or_SQUARE, GamepadButtonId.Y_or_TRIANGLE,
        GamepadButtonId.LEFTBUMPER, GamepadButtonId.RIGHTBUMPER, GamepadButtonId.SELECT, GamepadButtonId.START
    };

    /// <summary>
    /// Any connected joystick with a non-empty name counts, not only the primary one.
    /// </summary>
    public static bool IsGamePadConnectedOnPC()
    {
        foreach (string name in Input.GetJoystickNames())
        {
            if (!string.IsNullOrEmpty(name))
            {
                return true;
            }
        }

        return false;
    }

    void Update()
    {
        for (int i = 0; i < ButtonKeys.Length; ++i)
        {
            if (Input.GetKeyDown(ButtonKeys[i]))
            {
                OnButtonDown(ButtonIds[i], ButtonKeys[i]);
            }
            if (Input.GetKey(ButtonKeys[i]))
            {
                OnButtonAlwaysDown(ButtonIds[i], ButtonKeys[i]);
            }
            if (Input.GetKeyUp(ButtonKeys[i]))
            {
                OnButtonUp(ButtonIds[i], ButtonKeys[i]);
            }
        }

        // Stick y values are negated.
        LeftStick = new Vector2(GetAxisValue(1), -GetAxisValue(2));
        RightStick = new Vector2(GetAxisValue(4), -GetAxisValue(5));
        Arrowpad = new Vector2(GetRawAxisValue(6), GetRawAxisValue(7));
        RaiseAxisAsButton(Arrowpad.x, ArrowpadPrevious.x, GamepadButtonId.RIGHT, GamepadButtonId.LEFT);
        RaiseAxisAsButton(Arrowpad.y, ArrowpadPrevious.y, GamepadButtonId.UP, GamepadButtonId.DOWN);
        // Stored only after the events, so the next frame compares against this frame's values.
        ArrowpadPrevious = Arrowpad;
        LeftStickPrevious = LeftStick;
        RightStickPrevious = RightStick;

        float left = GetRawAxisValue(9);
        float right = GetRawAxisValue(10);
        // A trigger only goes positive, so it has no second button.
        RaiseAxisAsButton(left, LeftTrigger, GamepadButtonId.LeftTriggerButton_or_ZL, GamepadButtonId.Unknown);
        RaiseAxisAsButton(right, RightTrigger, GamepadButtonId.RightTriggerButton_or_ZR, GamepadButtonId.Unknown);
        LeftTrigger = left;
        RightTrigger = right;
    }

    /// <summary>
    /// An axis past half way counts as its button: down when it gets there, up when it leaves.
    /// </summary>
    void RaiseAxisAsButton(float value, float previous, GamepadButtonId positive, GamepadButtonId negative)
    {
        // Exactly 0.5 counts as released. With previous 0.8 and value -0.7, before is RIGHT and
        // now is LEFT, so RIGHT goes up and then LEFT goes down.
        GamepadButtonId now = value > 0.5f ? positive : value < -0.5f ? negative : GamepadButtonId.Unknown;
        GamepadButtonId before = previous > 0.5f ? positive : previous < -0.5f ? negative : GamepadButtonId.Unknown;
        if (now != before && before != GamepadButtonId.Unknown)
        {
            OnButtonUp(before, KeyCode.None);
        }
        if (now != before && now != GamepadButtonId.Unknown)
        {
            OnButtonDown(now, KeyCode.None);
        }
    }
}
