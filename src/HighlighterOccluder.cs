/*
 * A highlighter that also marks itself as an occluder each time it is enabled.
 */
using UnityEngine;

public class HighlighterOccluder : HighlighterBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        highlighter.occluder = true;
    }
}
