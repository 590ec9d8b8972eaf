/*
 * Holds one inspector-assigned GameObject reference, AnchorPoint, and has no behavior.
 */
using UnityEngine;

public class UITooltipCanvas : MonoBehaviour
{
    public GameObject AnchorPoint;
}
