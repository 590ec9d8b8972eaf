/*
 * Overhead icon driven by a UIAlphaFader. Play fades the icon in and FadeAndStop fades it out.
 * Once the fader reports Hidden, Update calls Stop, which recycles the object and then sets the
 * fader to Hidden.
 */
using UnityEngine;

public class OverheadIconEffect : IVisualEffect
{
    override public void Play()
    {
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToVisible;
    }

    override public void Stop()
    {
        base.Stop();
        this.GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.Hidden;
    }

    override public void FadeAndStop()
    {
        base.FadeAndStop();
        this.GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToHidden;
    }

    void Update()
    {
        if (GetComponent<UIAlphaFader>().State == UIAlphaFader.StateId.Hidden)
        {
            Stop();
        }
    }
}
