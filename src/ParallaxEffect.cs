using UnityEngine;

/// <summary>
/// Keeps the layer offset from its starting x by the camera-to-layer gap times Strength. Strength 0
/// pins the layer in place. Runs in LateUpdate so the camera has already moved this frame.
/// </summary>
public class ParallaxEffect : MonoBehaviour {

    public float Strength;
    private Vector3 SavedPosition;
    public Transform AlternativeCamera;
    void Start()
    {
        SavedPosition = this.transform.position;
    }

    void LateUpdate()
    {
        // Look at the difference we have between the camera and ourselves on the X axis and then
        // go move a certain amount away based on how close the layer is
        Vector3 thisPosition = this.transform.position;
        float cameraDelta = 0;
        
        if(AlternativeCamera != null)
        {
            cameraDelta = AlternativeCamera.position.x - thisPosition.x;
        }
        else
        {
            cameraDelta = SingletonMonoBehaviour<WorldCameraManager>.Instance.CameraRef.transform.position.x - thisPosition.x;
        }
        // The gap is measured from the layer's current x, which it set itself last frame, so the
        // result also depends on the previous frame.
        thisPosition.x = SavedPosition.x + (cameraDelta * Strength);
        this.transform.position = thisPosition;
    }
}
