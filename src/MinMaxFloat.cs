/*
 * Serializable float range whose GetRandom returns a Unity random value between Min and Max.
 */
using UnityEngine;

[System.Serializable]
public struct MinMaxFloat
{
    public float Min;
    public float Max;

    public float GetRandom()
    {
        return Random.Range(Min, Max);
    }
}
