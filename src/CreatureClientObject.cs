using UnityEngine;

/// <summary>
/// What is seen of a creature: its visuals, which face the way it faces, its health bar, its
/// overhead chat and the charges shown over it.
/// </summary>
public class CreatureClientObject : MonoBehaviour
{
    public GameObject VisualsRoot;
    public HealthBar HealthBarInstance;
    public OverheadChat OverheadChatInstance;
    public GameObject OffensiveChargesUI;

    /// <summary>
    /// Mirrors the visuals: the art faces right, a negative x scale turns it left.
    /// </summary>
    public void FaceDirection(CreatureForwardDirectionId direction)
    {
        Vector3 scale = VisualsRoot.transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (direction == CreatureForwardDirectionId.Left ? -1f : 1f);
        VisualsRoot.transform.localScale = scale;
    }
}
