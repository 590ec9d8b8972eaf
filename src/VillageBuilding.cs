using System;
using UnityEngine;
using TMPro;

/// <summary>
/// A building of the village the avatar can enter: while it stands in range its prompt shows, the
/// main key opens the shop screen and every other key goes to PerformAction until it is left.
/// Shops override the messages and share the screen's selector, tooltip and text helpers.
/// </summary>
public class VillageBuilding : MonoBehaviour
{
    public string DisplayName;

    /// <summary>
    /// Shown while the avatar is in range and the building is closed.
    /// </summary>
    public TextMeshProUGUI EnterPromptUI;

    /// <summary>
    /// The shop screen, hidden until the building is opened.
    /// </summary>
    public GameObject UIRoot;

    public GameObject Selector;
    public GameObject SelectorRootCanvas;
    public GameObject RootChildrenToBeSelected;

    public GameObject TooltipTitle;
    public GameObject TooltipText;
    public GameObject TooltipWarningText;

    /// <summary>
    /// Marks the item in use (the amulet worn).
    /// </summary>
    public GameObject ActiveItemGraphicUI;

    [NonSerialized]
    public bool IsOpen;

    protected virtual void Awake()
    {
        UIRoot.SetActive(false);
    }

    protected virtual void Update()
    {
        bool inRange = SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange == this && !IsOpen;
        if (EnterPromptUI != null && EnterPromptUI.gameObject.activeSelf != inRange)
        {
            EnterPromptUI.gameObject.SetActive(inRange);
            // A locked building names itself behind a question mark instead of the key to enter.
            EnterPromptUI.text = IsUnlocked()
                ? ColorCodeOrange(SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.MainActionButton)) + " " + DisplayName
                : GetLockedQuestionMark() + " " + DisplayName;
        }
    }

    public virtual bool IsUnlocked()
    {
        return true;
    }

    public virtual void OnActivate()
    {
        IsOpen = true;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
    }

    /// <summary>
    /// Closes the building and saves what was bought or learned in it. With callEnterRange the
    /// avatar stays in range and the prompt comes back; without, the building is out of range.
    /// </summary>
    public virtual void OnLeave(bool callEnterRange = true)
    {
        IsOpen = false;
        SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
        SingletonMonoBehaviour<TutorialManager>.Instance.CloseFullScreenTutorial();
        if (!callEnterRange && SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange == this)
        {
            SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange = null;
        }
    }

    public virtual void PerformAction(HotkeyId id, GamepadInput controller)
    {
    }

    /// <summary>
    /// Brings in the shop screen (or the given root) from large to normal; keys wait for the fade.
    /// </summary>
    public void ShowUI(GameObject root = null, Action onShown = null)
    {
        SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(root != null ? root : UIRoot, onShown);
        SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromBigToNormal();
    }

    public void CloseUI()
    {
        UIRoot.SetActive(false);
        if (Selector != null)
        {
            Selector.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the in-use mark on the item, at the given place among the item's children.
    /// </summary>
    public void SetActiveItemTo(GameObject item, int siblingIndex)
    {
        ActiveItemGraphicUI.transform.SetParent(item.transform, false);
        ActiveItemGraphicUI.transform.SetSiblingIndex(siblingIndex);
        ActiveItemGraphicUI.SetActive(true);
    }

    public string GetLockedQuestionMark()
    {
        return ColorCodeRedish(GetLargeNumberSize("?"));
    }

    public static string ColorCodeRedish(string text)
    {
        return "<color=#E0503C>" + text + "</color>";
    }

    public static string ColorCodeOrange(string text)
    {
        return "<color=#F0A030>" + text + "</color>";
    }

    public static string GetLargeNumberSize(string text)
    {
        return "<size=48>" + text + "</size>";
    }

    /// <summary>
    /// The index of the button's picture in the text sprite sheet, for a &lt;sprite=N&gt; tag.
    /// </summary>
    public static int GetButtonImageForHotkey(GamepadButtonId button)
    {
        switch (button)
        {
            case GamepadButtonId.A_or_CROSS: return 0;
            case GamepadButtonId.B_or_CIRCLE: return 1;
            case GamepadButtonId.X_or_SQUARE: return 2;
            case GamepadButtonId.Y_or_TRIANGLE: return 3;
            case GamepadButtonId.LEFTBUMPER: return 4;
            case GamepadButtonId.RIGHTBUMPER: return 5;
            case GamepadButtonId.LeftTriggerButton_or_ZL: return 6;
            case GamepadButtonId.RightTriggerButton_or_ZR: return 7;
            case GamepadButtonId.SELECT: return 8;
            case GamepadButtonId.START: return 9;
            case GamepadButtonId.UP: return 10;
            case GamepadButtonId.DOWN: return 11;
            case GamepadButtonId.LEFT: return 12;
            case GamepadButtonId.RIGHT: return 13;
            default: return 14;
        }
    }
}
