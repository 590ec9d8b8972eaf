using UnityEngine;

/// <summary>
/// A struct, so a copy rolls independently of the original.
/// </summary>
public struct RandomChance
{
    private bool IsSeeded;

    private bool[] PredeterminedRolls;

    private int NextRollIndex;

    // Capacity is how many rolls make one set; exactly one of them is true.
    public RandomChance(int capacity) : this()
    {
        Seed(capacity);
    }

    // Seed the set of random boolean values.
    private void Seed(int capacity)
    {
        PredeterminedRolls= new bool[capacity];

        // Ensure that at least one of the random numbers will be true.
        PredeterminedRolls[RandomNumber.Range(0, capacity)] = true;

        NextRollIndex = 0;
        IsSeeded = true;
    }

    // Return a random roll that will be true as often as the predetermined capacity.
    // For example, if the capacity is 100, 
    // "true" will be returned once every 100 calls to roll().
    public bool Roll()
    {
        // Seed the random set if it hasn't been done yet.
        // Also, reseed if the index has exceeded the capacity,
        // which ensures that the true and false values always appear
        // with the expected relative frequency.
        if (IsSeeded == false || NextRollIndex >= PredeterminedRolls.Length)
        {
            // The array length is reused when reseeding, so the capacity never changes after the
            // first seed.
            Seed(PredeterminedRolls.Length);
        }

        // Each call moves the index forward, so with a capacity of 4 one call in every four
        // returns true.
        return PredeterminedRolls[NextRollIndex++];
    }
}
