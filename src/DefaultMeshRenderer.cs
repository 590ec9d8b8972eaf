using UnityEngine;

/// <summary>
/// A mesh drawn with its texture shifted by UVOffset; scrolling the offset animates the mesh.
/// </summary>
public class DefaultMeshRenderer : MonoBehaviour
{
    public Vector2 UVOffset;
}
