using UnityEngine;

/// <summary>
/// The world camera: it follows the camera target and can blur layers behind menus.
/// </summary>
public class WorldCameraManager : SingletonMonoBehaviour<WorldCameraManager>
{
    public enum BlurLayer
    {
        WorldBlur
    }

    public Camera CameraRef;
    public GameObject WorldBlurObject;

    /// <summary>
    /// Puts the camera on the camera target at once.
    /// </summary>
    public void ApplyAllValues()
    {
        Vector3 target = SingletonMonoBehaviour<CameraTarget>.Instance.transform.position;
        CameraRef.transform.position = new Vector3(target.x, target.y, CameraRef.transform.position.z);
    }

    public void EnableBlur(BlurLayer layer)
    {
        WorldBlurObject.SetActive(true);
    }

    public void DisableBlur(BlurLayer layer)
    {
        WorldBlurObject.SetActive(false);
    }

    void LateUpdate()
    {
        ApplyAllValues();
    }
}
