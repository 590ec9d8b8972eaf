using UnityEngine;

/// <summary>
/// Answers whether the keys bound to an action in the game settings were pressed.
/// </summary>
public class KeyboardInputManager : SingletonMonoBehaviour<KeyboardInputManager>
{
    /// <summary>
    /// True on the frame a primary or secondary key of any binding of the action goes down.
    /// </summary>
    public bool IsKeyboardActionDown(HotkeyId id)
    {
        var hotkeys = SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys;
        for (int i = 0; i < hotkeys.Count; ++i)
        {
            if (hotkeys[i].ActionId == id &&
                ((hotkeys[i].KeyboardKey != KeyCode.None && Input.GetKeyDown(hotkeys[i].KeyboardKey)) ||
                 (hotkeys[i].SecondaryKey != KeyCode.None && Input.GetKeyDown(hotkeys[i].SecondaryKey))))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True while a primary or secondary key of any binding of the action is held.
    /// </summary>
    public bool IsKeyboardAction(HotkeyId id)
    {
        return IsAnyKeyOfAction(id, Input.GetKey);
    }

    /// <summary>
    /// True on the frame a primary or secondary key of any binding of the action is let go.
    /// </summary>
    public bool IsKeyboardActionUp(HotkeyId id)
    {
        return IsAnyKeyOfAction(id, Input.GetKeyUp);
    }

    bool IsAnyKeyOfAction(HotkeyId id, System.Func<KeyCode, bool> test)
    {
        var hotkeys = SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys;
        for (int i = 0; i < hotkeys.Count; ++i)
        {
            if (hotkeys[i].ActionId == id &&
                ((hotkeys[i].KeyboardKey != KeyCode.None && test(hotkeys[i].KeyboardKey)) ||
                 (hotkeys[i].SecondaryKey != KeyCode.None && test(hotkeys[i].SecondaryKey))))
            {
                return true;
            }
        }

        return false;
    }
}
