/*
 * Reads one pad's axes through Unity's legacy Input axes, which are named
 * P{GamepadPlayerIndex}_AXIS_{n}, and fans button events out to three handler lists. The On
 * methods are protected virtual. Each one passes the button id, this pad and a special id to every
 * handler in its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamepadInput : MonoBehaviour
{
    public const int MaxJoystickButtons = 20;
    public const int MaxJoystickPlayers = 4;
    public const float CooldownForPadPress = 0.22f;

    /// <summary>
    /// Starts at 1. It forms the axis name prefix, so player 1 reads "P1_AXIS_1" through
    /// "P1_AXIS_8".
    /// </summary>
    public uint GamepadPlayerIndex = 1;

    public List<OnGamepadButtonEvent> OnButtonIsPressedDownEvent = new List<OnGamepadButtonEvent>();
    public List<OnGamepadButtonEvent> OnButtonDownEvent = new List<OnGamepadButtonEvent>();
    public List<OnGamepadButtonEvent> OnButtonUpEvent = new List<OnGamepadButtonEvent>();

    public float LeftTrigger { get; protected set; }
    public float RightTrigger  { get; protected set; }
    public Vector2 LeftStick  { get; protected set; }
    public Vector2 RightStick { get; protected set; }
    public Vector2 Arrowpad { get; protected set; }
    protected Vector2 LeftStickPrevious;
    protected Vector2 RightStickPrevious;
    protected Vector2 ArrowpadPrevious;
    /// <summary>
    /// Builds the eight 1-based axis names for any player; player 2, for example, gives "P2_AXIS_1"
    /// through "P2_AXIS_8". A fresh array is built on every call.
    /// </summary>
    protected string[] GetAllAxisForPlayer(uint playerIndex)
    {
        string[] axes =
        {
            "_AXIS_1", "_AXIS_2", "_AXIS_3", "_AXIS_4",
            "_AXIS_5", "_AXIS_6", "_AXIS_7", "_AXIS_8"
        };

        for (int i=0;i<axes.Length;++i)
        {
            axes[i] = "P" + playerIndex.ToString() + axes[i];
        }

        return axes;
    }

    protected string GetAxisNameFromAxisIndex(int axisIndex)
    {
        return "P" + GamepadPlayerIndex + "_AXIS_" + axisIndex;
    }

    protected float GetAxisValue(int axisIndex)
    {
        float deadZoneThreshold = 0.2f;
        // Input.GetAxis throws if the name is not defined in the Input Manager, so every axis read
        // here must exist there.
        float returnedAxis = Input.GetAxis(GetAxisNameFromAxisIndex(axisIndex));

        // The dead zone is fixed at 0.2 and is inclusive: 0.2 and -0.15 return 0, while 0.25 comes
        // back unchanged. The remaining range is not rescaled.
        if (returnedAxis <= deadZoneThreshold && returnedAxis >= -deadZoneThreshold)
        {
            return 0.0f;
        }

        return returnedAxis;
    }

    protected float GetRawAxisValue(int axisIndex)
    {
        // A raw read skips both Unity's smoothing and the dead zone above.
        return Input.GetAxisRaw(GetAxisNameFromAxisIndex(axisIndex));
    }

    protected void DebugPrintAllAxisValues()
    {
        string[] allAxis = GetAllAxisForPlayer(GamepadPlayerIndex);
        for (int i=0;i<allAxis.Length;++i)
        {
            // Uses i + 1 because array slot 0 holds axis 1. Only values that are non-zero after
            // the dead zone get logged.
            float value = GetAxisValue(i + 1);

            if (value != 0.0f)
            {
                Debug.Log(allAxis[i] + ":" + value);
            }
        }

    }

    /// <summary>
    /// Calls the handlers listening when the press comes; one added or removed meanwhile (as the
    /// pad's activation does) neither is called twice nor makes the next one be skipped.
    /// </summary>
    protected virtual void OnButtonDown(GamepadButtonId id, KeyCode hardwareKey, GamepadButtonSpecialId specialId = GamepadButtonSpecialId.None)
    {
        OnGamepadButtonEvent[] handlers = OnButtonDownEvent.ToArray();
        for (int i = 0; i < handlers.Length; ++i)
        {
            handlers[i].Invoke(id, this, specialId);
        }
    }

    protected virtual void OnButtonAlwaysDown(GamepadButtonId id, KeyCode hardwareKey, GamepadButtonSpecialId specialId = GamepadButtonSpecialId.None)
    {
        // Unlike OnButtonDown, this walks the live list rather than a copy.
        for (int i = 0; i < OnButtonIsPressedDownEvent.Count; ++i)
        {
            OnButtonIsPressedDownEvent[i].Invoke(id, this, specialId);
        }
    }

    protected virtual void OnButtonUp(GamepadButtonId id, KeyCode hardwareKey, GamepadButtonSpecialId specialId = GamepadButtonSpecialId.None)
    {
        // The same dispatch, for release. All three methods take hardwareKey, but none passes it
        // to the handlers.
        for (int i = 0; i < OnButtonUpEvent.Count; ++i)
        {
            OnButtonUpEvent[i].Invoke(id, this, specialId);
        }
    }
}
