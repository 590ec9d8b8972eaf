using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays visual effects from their prefabs and keeps stopped ones to play again.
/// </summary>
public class VisualEffectsManagement : SingletonMonoBehaviour<VisualEffectsManagement>
{
    public const string EffectsFolder = "Assets/MobileMmorpg/Resources/Prefabs/Effects/";

    private List<IVisualEffect> Recycled = new List<IVisualEffect>();

    /// <summary>
    /// Shows the effect of the prefab path (an asset path under a Resources folder) at the
    /// position, reusing a stopped one when there is one. Returns null when there is no such
    /// prefab.
    /// </summary>
    public GameObject PlayEffect(string prefabPath, Vector2 position)
    {
        IVisualEffect effect = Recycled.Find(e => e.PrefabPath == prefabPath);
        if (effect != null)
        {
            Recycled.Remove(effect);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>(ResourcePath(prefabPath));
            if (prefab == null)
            {
                return null;
            }
            effect = Instantiate(prefab, transform).GetComponent<IVisualEffect>();
            effect.PrefabPath = prefabPath;
            effect.PrefabName = prefab.name;
        }
        effect.BindTo = null;
        effect.transform.position = position;
        effect.gameObject.SetActive(true);
        effect.Play();
        return effect.gameObject;
    }

    /// <summary>
    /// Plays the named text effect with the text in it.
    /// </summary>
    public void PlayTextEffect(string effectName, Vector2 location, string text)
    {
        GameObject effect = PlayEffect(EffectsFolder + effectName + ".prefab", location);
        if (effect != null)
        {
            effect.GetComponentInChildren<Text>().text = text;
        }
    }

    /// <summary>
    /// Hides the effect and keeps it for the next time its prefab plays.
    /// </summary>
    public void Recycle(GameObject effect)
    {
        effect.SetActive(false);
        IVisualEffect visualEffect = effect.GetComponent<IVisualEffect>();
        if (!Recycled.Contains(visualEffect))
        {
            Recycled.Add(visualEffect);
        }
    }

    /// <summary>
    /// "Assets/…/Resources/Prefabs/Effects/Fx.prefab" is loaded as "Prefabs/Effects/Fx".
    /// </summary>
    private static string ResourcePath(string prefabPath)
    {
        int start = prefabPath.LastIndexOf("Resources/");
        string path = start < 0 ? prefabPath : prefabPath.Substring(start + "Resources/".Length);
        return path.EndsWith(".prefab") ? path.Substring(0, path.Length - ".prefab".Length) : path;
    }
}
