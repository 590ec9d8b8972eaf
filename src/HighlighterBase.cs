using UnityEngine;

[RequireComponent(typeof(HighlightingSystem.Highlighter))]
public class HighlighterBase : MonoBehaviour
{

    protected HighlightingSystem.Highlighter h;

    public bool seeThrough = true;
    /// <summary>
    /// RequireComponent covers components added in the editor. AddComponent covers a missing one at
    /// runtime.
    /// </summary>
    protected virtual void Awake()
    {
        h = GetComponent<HighlightingSystem.Highlighter>();
        if (h == null)
        {
            h = gameObject.AddComponent<HighlightingSystem.Highlighter>();
        }
    }

    protected virtual void OnEnable()
    {
        h.seeThrough = seeThrough;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Pushes inspector edits live. h is null until Awake has run.
    /// </summary>
    protected virtual void OnValidate()
    {
        if (h != null)
        {
            h.seeThrough = seeThrough;
        }
    }
}
