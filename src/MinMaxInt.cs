/*
 * Serializable integer range. Max gets one added because Unity's integer Random.Range excludes its
 * upper bound, so Min 1, Max 3 gives 1, 2 or 3.
 */
using UnityEngine;

[System.Serializable]
public struct MinMaxInt
{
    public int Min;
    public int Max;

    public int GetRandom()
    {
        return Random.Range(Min, Max + 1);
    }
}
