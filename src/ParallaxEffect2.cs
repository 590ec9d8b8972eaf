/*
 * Each late frame, sets the x position to its starting x plus the assigned transform's absolute x
 * times Strength, leaving y and z unchanged.
 */
using UnityEngine;

public class ParallaxEffect2 : MonoBehaviour
{
    public float Strength = 1;
    private Vector3 SavedPosition;
    public Transform AlternativeCamera;
    void Start()
    {
        SavedPosition = this.transform.position;
    }

    void LateUpdate()
    {
        Vector3 thisPosition = this.transform.position;
        thisPosition.x = SavedPosition.x + (AlternativeCamera.position.x * Strength);
        this.transform.position = thisPosition;
    }
}
