using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Brings a screen in by shrinking it from a large scale to its normal one.
/// </summary>
public class UIScreenFader : SingletonMonoBehaviour<UIScreenFader>
{
    public float BigScale = 1.5f;
    public float FadeTime = 0.3f;

    GameObject Target;
    Action OnFinished;
    bool IsFading;

    public bool IsPerformingAnyKindOfFade()
    {
        return IsFading;
    }

    /// <summary>
    /// Shows the root at the large scale; FadeFromBigToNormal then brings it to scale 1 and calls
    /// onFinished (which may be null).
    /// </summary>
    public void PrepareToFadeFromBigToNormal(GameObject root, Action onFinished)
    {
        Target = root;
        OnFinished = onFinished;
        root.SetActive(true);
        root.transform.localScale = new Vector3(BigScale, BigScale, BigScale);
    }

    public void FadeFromBigToNormal()
    {
        IsFading = true;
        StartCoroutine(ScaleToNormal());
    }

    IEnumerator ScaleToNormal()
    {
        float timeStarted = Time.unscaledTime;
        while (Time.unscaledTime - timeStarted < FadeTime)
        {
            float scale = Mathf.Lerp(BigScale, 1f, (Time.unscaledTime - timeStarted) / FadeTime);
            Target.transform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }

        Target.transform.localScale = Vector3.one;
        IsFading = false;
        if (OnFinished != null)
        {
            OnFinished();
        }
    }
}
