using UnityEngine;

/// <summary>
/// Moves a menu's selector onto one of its buttons and remembers the selected button.
/// </summary>
public class SelectorManager : SingletonMonoBehaviour<SelectorManager>
{
    public float SelectorMoveSpeed = 20f;

    [System.NonSerialized]
    public GameObject SelectedButtonForSelector;

    GameObject MovingSelector;

    /// <summary>
    /// Puts the selector under the root canvas and on the button: at once when instant, else it
    /// glides there over the next frames.
    /// </summary>
    public void SetSelectorTo(GameObject selector, GameObject button, GameObject rootCanvas, bool instant = false)
    {
        SelectedButtonForSelector = button;
        selector.SetActive(true);
        if (rootCanvas != null && selector.transform.parent != rootCanvas.transform)
        {
            selector.transform.SetParent(rootCanvas.transform);
        }
        MovingSelector = instant ? null : selector;
        if (instant)
        {
            selector.transform.position = button.transform.position;
        }
    }

    /// <summary>
    /// Selects the button after the selected one; past the last it wraps to the first when asked,
    /// else it stays. The move sound plays when asked and the selection changed.
    /// </summary>
    public void SetSelectToNext(GameObject selector, GameObject[] buttons, GameObject rootCanvas, bool instant, bool wrapAround, bool playSound = true)
    {
        Step(selector, buttons, rootCanvas, instant, wrapAround, playSound, 1);
    }

    public void SetSelectToPrevious(GameObject selector, GameObject[] buttons, GameObject rootCanvas, bool instant, bool wrapAround, bool playSound = true)
    {
        Step(selector, buttons, rootCanvas, instant, wrapAround, playSound, -1);
    }

    void Step(GameObject selector, GameObject[] buttons, GameObject rootCanvas, bool instant, bool wrapAround, bool playSound, int direction)
    {
        int index = System.Array.IndexOf(buttons, SelectedButtonForSelector);
        int next = index + direction;
        if (index < 0)
        {
            next = 0;
        }
        else if (next < 0 || next >= buttons.Length)
        {
            next = wrapAround ? (next + buttons.Length) % buttons.Length : index;
        }

        if (next != index)
        {
            SetSelectorTo(selector, buttons[next], rootCanvas, instant);
            if (playSound)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorMove);
            }
        }
    }

    void Update()
    {
        if (MovingSelector != null && SelectedButtonForSelector != null)
        {
            MovingSelector.transform.position = Vector3.Lerp(MovingSelector.transform.position, SelectedButtonForSelector.transform.position, Time.unscaledDeltaTime * SelectorMoveSpeed);
        }
    }
}
