using UnityEngine;

/// <summary>
/// The bar over a creature's head.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
