using UnityEngine;

/// <summary>
/// Zooms the world camera in behind result and upgrade screens, and back out.
/// </summary>
public class WorldCameraZoomEffect : SingletonMonoBehaviour<WorldCameraZoomEffect>
{
    public float NormalSize = 5f;
    public float ZoomedInSize = 4f;
    public float ZoomSpeed = 4f;

    [System.NonSerialized]
    public float OrthographicSize;

    float TargetSize;

    protected override void Awake()
    {
        base.Awake();
        OrthographicSize = TargetSize = NormalSize;
    }

    public void ZoomIn()
    {
        TargetSize = ZoomedInSize;
    }

    public void ZoomOut()
    {
        TargetSize = NormalSize;
    }

    void Update()
    {
        OrthographicSize = Mathf.MoveTowards(OrthographicSize, TargetSize, Time.unscaledDeltaTime * ZoomSpeed);
    }
}
