using UnityEngine;

/// <summary>
/// A meal of the tavern; MealId names the meal a gladiator has eaten for the next battle.
/// </summary>
public class UITavernMealSlot : MonoBehaviour
{
    public enum MealId
    {
        None
    }
}
