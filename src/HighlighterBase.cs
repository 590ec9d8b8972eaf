/*
 * Finds or adds a HighlightingSystem.Highlighter on its object and keeps the highlighter's
 * seeThrough flag in step with the inspector value, both when enabled and on each inspector edit.
 */
using UnityEngine;

[RequireComponent(typeof(HighlightingSystem.Highlighter))]
public class HighlighterBase : MonoBehaviour
{

    protected HighlightingSystem.Highlighter highlighter;

    public bool seeThrough = true;
    protected virtual void Awake()
    {
        highlighter = GetComponent<HighlightingSystem.Highlighter>();
        // A fallback in case the required component is absent. Unity runs Awake before OnEnable,
        // so highlighter is set by the time OnEnable uses it.
        if (highlighter == null)
        {
            highlighter = gameObject.AddComponent<HighlightingSystem.Highlighter>();
        }
    }

    protected virtual void OnEnable()
    {
        highlighter.seeThrough = seeThrough;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Pushes inspector edits live. highlighter is null until Awake has run.
    /// </summary>
    protected virtual void OnValidate()
    {
        if (highlighter != null)
        {
            highlighter.seeThrough = seeThrough;
        }
    }
}
