using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;

/// <summary>
/// The local player's side of the arena: the player and the character it controls. Each frame
/// the settings' hotkeys, and the primary pad's buttons through the settings' pad mapping,
/// become the player's commands while the match is played; while the results screen or the
/// tournament upgrade screen waits, they work its buttons instead.
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager>
{
    [System.NonSerialized]
    public GameObject MyActiveCharacter;

    [System.NonSerialized]
    public ServerPlayer PlayerRef;

    [System.NonSerialized]
    public GameCompletedTrigger GameCompletedTriggerRef;

    bool WasMoving;

    GamepadInput ListenedPad;
    readonly HashSet<HotkeyId> PadDown = new HashSet<HotkeyId>();
    readonly HashSet<HotkeyId> PadHeld = new HashSet<HotkeyId>();
    readonly HashSet<HotkeyId> PadUp = new HashSet<HotkeyId>();

    /// <summary>
    /// Points the camera at the position: at once when instant, else it glides there.
    /// </summary>
    public void SetCameraTargetTo(Vector2 position, bool instant)
    {
        if (instant)
        {
            SingletonMonoBehaviour<CameraTarget>.Instance.ResetTargetPositionTo(position);
        }
        else
        {
            SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = position;
        }
    }

    protected override void OnDestroy()
    {
        if (ListenedPad != null)
        {
            ListenedPad.OnButtonDownEvent.Remove(OnPadButtonDown);
            ListenedPad.OnButtonUpEvent.Remove(OnPadButtonUp);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// The arrow pad moves; the other buttons are the actions the settings map them to.
    /// </summary>
    public static HotkeyId PadHotkey(GamepadButtonId buttonId)
    {
        switch (buttonId)
        {
            case GamepadButtonId.UP: return HotkeyId.MoveUp;
            case GamepadButtonId.DOWN: return HotkeyId.MoveDown;
            case GamepadButtonId.LEFT: return HotkeyId.MoveLeft;
            case GamepadButtonId.RIGHT: return HotkeyId.MoveRight;
        }
        return SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadHotkeyFromButton(buttonId);
    }

    void OnPadButtonDown(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId)
    {
        PadDown.Add(PadHotkey(buttonId));
        PadHeld.Add(PadHotkey(buttonId));
    }

    void OnPadButtonUp(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId)
    {
        PadHeld.Remove(PadHotkey(buttonId));
        PadUp.Add(PadHotkey(buttonId));
    }

    void LateUpdate()
    {
        PadDown.Clear();
        PadUp.Clear();
    }

    void Update()
    {
        GamepadManager pads = SingletonMonoBehaviour<GamepadManager>.Instance;
        if (pads != null && pads.PrimaryGamepad != null && pads.PrimaryGamepad != ListenedPad)
        {
            ListenedPad = pads.PrimaryGamepad;
            ListenedPad.OnButtonDownEvent.Add(OnPadButtonDown);
            ListenedPad.OnButtonUpEvent.Add(OnPadButtonUp);
        }

        GameServer server = SingletonMonoBehaviour<GameServer>.Instance;
        if (server == null || PlayerRef == null || PlayerRef.MyAvatar == null)
        {
            return;
        }

        UIUpgradeGladiatorForTournament upgrade = SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance;
        if (upgrade != null && upgrade.IsVisible())
        {
            UpgradeScreenActions(upgrade);
        }
        else if (server.State == GameServer.StateId.CompletedAndReadyToExit)
        {
            ResultScreenActions(SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance);
        }
        else if (server.State == GameServer.StateId.Playing && PlayerRef.MyAvatar.State != StateId.Dead)
        {
            PlayerCommands(PlayerRef.MyAvatar);
        }
    }

    bool Down(HotkeyId id)
    {
        return PadDown.Contains(id) || SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionDown(id);
    }

    bool Held(HotkeyId id)
    {
        return PadHeld.Contains(id) || SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardAction(id);
    }

    bool Up(HotkeyId id)
    {
        return PadUp.Contains(id) || SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionUp(id);
    }

    /// <summary>
    /// The move keys (or the pad's left stick) walk the way they point (diagonals too) and stop
    /// the walk once all are let go; an ability's keys cast it; the main key attacks, turning
    /// first when left or right is held; the eighth action casts the ultimate. A key that cast an
    /// ability does not also attack or cast the ultimate.
    /// </summary>
    void PlayerCommands(Avatar avatar)
    {
        Vector2 direction = Vector2.zero;
        direction.y += (Held(HotkeyId.MoveUp) ? 1f : 0f) - (Held(HotkeyId.MoveDown) ? 1f : 0f);
        direction.x += (Held(HotkeyId.MoveRight) ? 1f : 0f) - (Held(HotkeyId.MoveLeft) ? 1f : 0f);
        if (direction == Vector2.zero && ListenedPad != null)
        {
            direction = ListenedPad.LeftStick;
        }
        if (direction != Vector2.zero)
        {
            PlayerRef.MoveTowardsDirection(direction.normalized);
            WasMoving = true;
        }
        else if (WasMoving)
        {
            PlayerRef.StopMoving();
            WasMoving = false;
        }

        bool mainKeyCastAbility = false;
        bool eighthKeyCastAbility = false;
        for (int i = 0; i < avatar.MemorizedAbilities.Count; i++)
        {
            AbilityData data = avatar.MemorizedAbilities[i].DataRef;
            if (data == null || data.TriggersWithHotkey_Keyboard == HotkeyId.None)
            {
                continue;
            }
            HotkeyId hotkey = data.TriggersWithHotkey_Keyboard;
            bool pressed = data.TriggersByHavingButtonDown ? Held(hotkey) : Down(hotkey);
            ComboHotkeyId combo = avatar.IsInModifiedState(ModifiedStateId.Blocking) ? ComboHotkeyId.BlockMustBeActive : avatar.IsInModifiedState(ModifiedStateId.IsRunning) ? ComboHotkeyId.RunMustBeActive : ComboHotkeyId.None;
            bool comboMet = data.TriggersAsCombo == ComboHotkeyId.None || (combo != ComboHotkeyId.None && (combo == data.TriggersAsCombo || combo == data.AlternativeTriggersAsCombo));
            if (pressed && comboMet && AreAllHeld(data.TriggersWithHotkeyHistory_Keyboard))
            {
                PlayerRef.UseAbility(i, new ServerAbilityCastTargetData() { Caster = avatar, TargetLocation = avatar.Position, ActiveCombo = combo });
                mainKeyCastAbility |= hotkey == HotkeyId.MainActionButton;
                eighthKeyCastAbility |= hotkey == HotkeyId.EighthActionButton;
            }
            if (data.StopChannelingOnKeyUp && avatar.SpellToCast_MemorySlot == avatar.MemorizedAbilities[i] && Up(hotkey))
            {
                PlayerRef.StopChannelingAbility();
            }
        }

        if (Down(HotkeyId.MainActionButton) && !mainKeyCastAbility)
        {
            CreatureForwardDirectionId? turnTo = null;
            if (direction.x != 0f)
            {
                turnTo = direction.x < 0f ? CreatureForwardDirectionId.Left : CreatureForwardDirectionId.Right;
            }
            PlayerRef.MakeForwardAttack(turnTo);
        }
        if (Down(HotkeyId.EighthActionButton) && !eighthKeyCastAbility)
        {
            PlayerRef.UseUltimate();
        }
    }

    bool AreAllHeld(HotkeyId[] hotkeys)
    {
        for (int i = 0; hotkeys != null && i < hotkeys.Length; i++)
        {
            if (hotkeys[i] != HotkeyId.None && !Held(hotkeys[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Up and down move the selector over the menu's shown buttons; the main key presses the
    /// selected one.
    /// </summary>
    void ResultScreenActions(UIVictoryDefeatMenu menu)
    {
        GameObject[] buttons = System.Array.FindAll(menu.MenuButtons, b => b.activeInHierarchy);
        if (Down(HotkeyId.MoveDown))
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(menu.MenuSelector, buttons, menu.MenuRoot, false, false);
        }
        if (Down(HotkeyId.MoveUp))
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(menu.MenuSelector, buttons, menu.MenuRoot, false, false);
        }
        if (Down(HotkeyId.MainActionButton) && SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector != null)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<Button>().onClick.Invoke();
        }
    }

    /// <summary>
    /// Up and down move over the rows, the main key spends a point on the selected one, the third
    /// action shows or hides its details, and the menu key (the pad's secondary button) closes the
    /// screen for the next wave.
    /// </summary>
    void UpgradeScreenActions(UIUpgradeGladiatorForTournament upgrade)
    {
        if (Down(HotkeyId.MoveUp))
        {
            upgrade.ScrollUp();
        }
        if (Down(HotkeyId.MoveDown))
        {
            upgrade.ScrollDown();
        }
        if (Down(HotkeyId.MainActionButton))
        {
            upgrade.ActionOnSelection();
        }
        if (Down(HotkeyId.ThirdActionButton))
        {
            upgrade.ShowHideTooltip(!upgrade.TooltipRoot.activeSelf);
        }
        if (Down(HotkeyId.Menu) || Down(HotkeyId.SecondaryActionButton))
        {
            upgrade.Close();
        }
    }
}
