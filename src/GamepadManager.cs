/*
 * Picks the primary pad. Every pad in AvailableGamepads listens for a first button press, and the
 * pad that sends it becomes PrimaryGamepad for good. The main menu's handler is then hooked to
 * that pad, and the activating press is forwarded to it so that press also acts in the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamepadManager : SingletonMonoBehaviour<GamepadManager>
{
    [System.NonSerialized]
    public GamepadInput PrimaryGamepad;
    public GamepadInput[] AvailableGamepads;
    
    protected override void Awake()
    {
        base.Awake();
        for (int i=0;i<AvailableGamepads.Length;++i)
        {
            AvailableGamepads[i].OnButtonDownEvent.Add(new OnGamepadButtonEvent(WaitForAnyButtonToActivateGamepad));
        }
    }

    private void WaitForAnyButtonToActivateGamepad(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId)
    {
        if (PrimaryGamepad != null)
        {
            //no destructive overrights plz kthx.
            return;
        }

        PrimaryGamepad = gamePad;
        for (int i = 0; i < AvailableGamepads.Length; ++i)
        {
            // A new delegate for the same target and method compares equal to the stored one, so
            // Remove finds it.
            AvailableGamepads[i].OnButtonDownEvent.Remove(new OnGamepadButtonEvent(WaitForAnyButtonToActivateGamepad));
        }

        if (MainMenuInputManager.Instance != null)
        {
            // MainMenuInputManager.Awake also registers this handler when a primary pad already
            // exists, so this check keeps it from being added twice.
            if (!PrimaryGamepad.OnButtonDownEvent.Contains(new OnGamepadButtonEvent(MainMenuInputManager.Instance.OnPrimaryGamepadButtonDown)))
            {
                PrimaryGamepad.OnButtonDownEvent.Add(new OnGamepadButtonEvent(MainMenuInputManager.Instance.OnPrimaryGamepadButtonDown));
                MainMenuInputManager.Instance.OnPrimaryGamepadButtonDown(buttonId, gamePad, specialId);
            }
            else
            {
                Debug.Log("Main menu already has access to primary gamepad");
            }
        }
        else
        {
            Debug.Log("Primary gamepad registration is not in main menu");
        }
    }
}
