/*
 * Abstract base for recyclable visual effects. Subclasses implement Play; Stop hands the object
 * back to VisualEffectsManagement.Recycle; FadeAndStop is an empty default. While BindTo is set,
 * LateUpdate moves the effect onto its target's position every frame.
 */
using UnityEngine;

public abstract class IVisualEffect : MonoBehaviour
{
    public string PrefabName;
    public string PrefabPath;
    public GameObject BindTo;

    public int VisualEffectManagerEffectIndex { set; get; }

    public virtual void ManualAfterPlay() { }

    public abstract void Play();

    public virtual void Stop()
    {
        VisualEffectsManagement.Instance.Recycle(gameObject);
    }

    public virtual void FadeAndStop()
    {

    }

    public virtual void BindToObject(GameObject target) { BindTo = target; }

    void LateUpdate()
    {
        if (BindTo!=null)
        {
            transform.position = BindTo.transform.position;
        }
    }
}
