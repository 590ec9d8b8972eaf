using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the graphics of its object in and out: the State says which way it goes, and it settles
/// in Visible or Hidden.
/// </summary>
public class UIAlphaFader : MonoBehaviour
{
    public enum StateId
    {
        Hidden,
        FadingToVisible,
        Visible,
        FadingToHidden
    }

    public StateId State;

    /// <summary>
    /// Alpha gained or lost per second.
    /// </summary>
    public float FadeSpeed = 4f;

    public float Alpha { get; private set; }

    void Update()
    {
        switch (State)
        {
            case StateId.FadingToVisible:
                Alpha = Mathf.Min(1f, Alpha + FadeSpeed * Time.deltaTime);
                if (Alpha >= 1f)
                {
                    State = StateId.Visible;
                }
                break;
            case StateId.FadingToHidden:
                Alpha = Mathf.Max(0f, Alpha - FadeSpeed * Time.deltaTime);
                if (Alpha <= 0f)
                {
                    State = StateId.Hidden;
                }
                break;
            case StateId.Visible:
                Alpha = 1f;
                break;
            case StateId.Hidden:
                Alpha = 0f;
                break;
        }
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            Color color = graphic.color;
            color.a = Alpha;
            graphic.color = color;
        }
    }
}
