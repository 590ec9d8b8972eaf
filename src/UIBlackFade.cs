using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen black image that fades in to cover the screen and out to show it again.
/// </summary>
public class UIBlackFade : SingletonMonoBehaviour<UIBlackFade>
{
    public Image BlackImage;
    public float FadeTime = 0.5f;

    public bool IsFadingIn { get; private set; }
    public bool IsFadingOut { get; private set; }

    /// <summary>
    /// Fades to black, then calls onBlack (which may be null).
    /// </summary>
    public void Show(Action onBlack)
    {
        StopAllCoroutines();
        IsFadingOut = false;
        IsFadingIn = true;
        StartCoroutine(Fade(1f, onBlack));
    }

    /// <summary>
    /// Fades from black to clear, then calls onShown (which may be null).
    /// </summary>
    public void Hide(Action onShown)
    {
        StopAllCoroutines();
        IsFadingIn = false;
        IsFadingOut = true;
        StartCoroutine(Fade(0f, onShown));
    }

    IEnumerator Fade(float targetAlpha, Action onDone)
    {
        BlackImage.gameObject.SetActive(true);
        float startAlpha = BlackImage.color.a;
        float timeStarted = Time.unscaledTime;
        while (Time.unscaledTime - timeStarted < FadeTime)
        {
            SetAlpha(Mathf.Lerp(startAlpha, targetAlpha, (Time.unscaledTime - timeStarted) / FadeTime));
            yield return null;
        }

        SetAlpha(targetAlpha);
        BlackImage.gameObject.SetActive(targetAlpha > 0f);
        IsFadingIn = false;
        IsFadingOut = false;
        if (onDone != null)
        {
            onDone();
        }
    }

    void SetAlpha(float alpha)
    {
        Color color = BlackImage.color;
        color.a = alpha;
        BlackImage.color = color;
    }
}
