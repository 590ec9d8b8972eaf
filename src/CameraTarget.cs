using UnityEngine;

/// <summary>
/// The point the world camera looks at; it glides toward TargetToFollow each frame.
/// </summary>
public class CameraTarget : SingletonMonoBehaviour<CameraTarget>
{
    public float FollowSpeed = 5f;

    [System.NonSerialized]
    public Vector2 TargetToFollow;

    /// <summary>
    /// Jumps to the position at once and keeps following it from there.
    /// </summary>
    public void ResetTargetPositionTo(Vector3 position)
    {
        TargetToFollow = position;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    void LateUpdate()
    {
        Vector2 next = Vector2.Lerp(transform.position, TargetToFollow, Time.deltaTime * FollowSpeed);
        transform.position = new Vector3(next.x, next.y, transform.position.z);
    }
}
