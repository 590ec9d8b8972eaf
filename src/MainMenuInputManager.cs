/*
 * Routes main-menu input to UIMainMenu.PerformAction. Keyboard hotkeys are polled every frame from
 * the GameSettings bindings, while primary-pad presses arrive through a handler registered on
 * GamepadManager's primary pad. That handler is registered in Awake if a primary pad already
 * exists; otherwise GamepadManager adds it when a pad is first activated. OnDestroy removes it.
 * The OnClick methods are menu callbacks that play the accept sound and then change the UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuInputManager : SingletonMonoBehaviour<MainMenuInputManager>
{
    /// <summary>
    /// Turned on with the credits screen and off again when the credits hide.
    /// </summary>
    public GameObject ClickEater;

    protected override void Awake()
    {
        base.Awake();

        if (GamepadManager.Instance != null)
        {
            if (GamepadManager.Instance.PrimaryGamepad != null)
            {
                GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Add(new OnGamepadButtonEvent(OnPrimaryGamepadButtonDown));
            }
        }
    }

    private void Update()
    {
        //keyboard hotkeys;
        if (PlayerProfile.Instance.Data != null)
        {
            // Nothing is polled until a profile's Data is set. Each bound action that is down this
            // frame calls PerformAction, passing Unknown and a null pad in place of gamepad
            // details.
            if (KeyboardInputManager.Instance != null)
            {
                for (int i = 0; i < GameSettings.Instance.Options.Hotkeys.Count; ++i)
                {
                    if (KeyboardInputManager.Instance.IsKeyboardActionDown(GameSettings.Instance.Options.Hotkeys[i].ActionId))
                    {
                        UIMainMenu.Instance.PerformAction(GameSettings.Instance.Options.Hotkeys[i].ActionId, GamepadButtonId.Unknown, null);
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        //remove any association from the gamepad manager
        if (GamepadManager.Instance != null)
        {
            if (GamepadManager.Instance.PrimaryGamepad != null)
            {
                // A fresh delegate for the same method compares equal, so this removes the one
                // added in Awake or by GamepadManager.
                GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(new OnGamepadButtonEvent(OnPrimaryGamepadButtonDown));
            }
        }

        //destroy the base monobehaviour

        base.OnDestroy();
    }

    public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId)
    {
        // A fixed button-to-action table that ignores GameSettings GamepadKeys. Unlike
        // ConvertHotkeyToGamepadButton, B_or_CIRCLE gives only SecondaryActionButton, and START
        // gives Menu. Buttons not listed fall to the default case and are ignored.
        switch (buttonId)
        {
            case GamepadButtonId.A_or_CROSS:
                UIMainMenu.Instance.PerformAction(HotkeyId.MainActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.B_or_CIRCLE:
                UIMainMenu.Instance.PerformAction(HotkeyId.SecondaryActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.X_or_SQUARE:
                UIMainMenu.Instance.PerformAction(HotkeyId.ThirdActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.Y_or_TRIANGLE:
                UIMainMenu.Instance.PerformAction(HotkeyId.FourthActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.LEFTBUMPER:
                UIMainMenu.Instance.PerformAction(HotkeyId.FifthActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.RIGHTBUMPER:
                UIMainMenu.Instance.PerformAction(HotkeyId.SeventhActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.LeftTriggerButton_or_ZL:
                UIMainMenu.Instance.PerformAction(HotkeyId.SixthActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.RightTriggerButton_or_ZR:
                UIMainMenu.Instance.PerformAction(HotkeyId.EighthActionButton, buttonId, gamePad);
                break;
            case GamepadButtonId.START:
                UIMainMenu.Instance.PerformAction(HotkeyId.Menu, buttonId, gamePad);
                break;
            case GamepadButtonId.SELECT:
                UIMainMenu.Instance.PerformAction(HotkeyId.Select, buttonId, gamePad);
                break;
            case GamepadButtonId.UP:
                UIMainMenu.Instance.PerformAction(HotkeyId.MoveUp, buttonId, gamePad);
                break;
            case GamepadButtonId.DOWN:
                UIMainMenu.Instance.PerformAction(HotkeyId.MoveDown, buttonId, gamePad);
                break;
            case GamepadButtonId.LEFT:
                UIMainMenu.Instance.PerformAction(HotkeyId.MoveLeft, buttonId, gamePad);
                break;
            case GamepadButtonId.RIGHT:
                UIMainMenu.Instance.PerformAction(HotkeyId.MoveRight, buttonId, gamePad);
                break;
            default:
                break;
        }
    }

    public void OnClickTest()
    {
    }

    public void OnClickPlay()
    {
        AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
        UIMainMenu.Instance.SwitchToGameMode();
    }

    public void OnClickOptions()
    {
        AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
        UIMainMenu.Instance.ShowOptions();
    }

    public void OnClickCredits()
    {
        AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
        UIMainMenu.Instance.ShowCredits();
        // Activated together with the credits; OnClickHideCredits deactivates it again.
        ClickEater.SetActive(true);
    }

    public void OnClickHideCredits()
    {
        AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
        UIMainMenu.Instance.HideCredits();
        ClickEater.SetActive(false);
    }

    public void OnClickEater()
    {
        Debug.Log("click eater");
        // Acts only while the credits screen is active in the hierarchy. It then goes through
        // OnClickHideCredits, which also plays the sound and deactivates ClickEater.
        if (UIMainMenu.Instance.CreditsScreen.activeInHierarchy)
        {
            OnClickHideCredits();
        }
    }
}
