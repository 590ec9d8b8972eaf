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
        // Look at the difference we have between the camera and our starting point on the X axis
        // and then go move a certain amount away based on how close the layer is
        Vector3 thisPosition = this.transform.position;
        float cameraDelta = 0;
        
        if(AlternativeCamera != null)
        {
            cameraDelta = AlternativeCamera.position.x - SavedPosition.x;
        }
        else
        {
            cameraDelta = SingletonMonoBehaviour<WorldCameraManager>.Instance.CameraRef.transform.position.x - SavedPosition.x;
        }
        // The gap is measured from the layer's starting x, so it does not feed on where the layer
        // was moved last frame.
        thisPosition.x = SavedPosition.x + (cameraDelta * Strength);
        this.transform.position = thisPosition;
    }
}
