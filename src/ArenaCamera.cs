/*
 * Each frame points the shared CameraTarget at CenterPosition raised by VerticalOffset, so the
 * camera follows a fixed spot rather than a moving object.
 */
using UnityEngine;
using UnityEngine.UI; 

public class ArenaCamera : SingletonMonoBehaviour<ArenaCamera>
{ 

    public Vector2 CenterPosition;  
    public Vector2 WorldBoundsMin; 
    public Vector2 WorldBoundsMax;

    public Vector2 CameraBoundMin;
    public Vector2 CameraBoundMax;

    public float OrthographicSize;

    public float VerticalOffset;

    protected override void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame
    void Update()
    { 

        SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = CenterPosition + new Vector2(0, VerticalOffset);
    }
}
