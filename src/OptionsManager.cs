using UnityEngine;

/// <summary>
/// The options screen over the menus; while it shows, the menus hand it their actions.
/// </summary>
public class OptionsManager : SingletonMonoBehaviour<OptionsManager>
{
    public GameObject OptionsRoot;

    public bool IsVisible()
    {
        return OptionsRoot.activeInHierarchy;
    }

    public void Show()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
        OptionsRoot.SetActive(true);
    }

    /// <summary>
    /// The back key (Menu, or the pad's secondary button) closes the screen.
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadButtonId buttonId, GamepadInput controller)
    {
        if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            OptionsRoot.SetActive(false);
        }
    }
}
