/// <summary>
/// The game's random numbers, drawn from the engine's generator.
/// </summary>
public static class RandomNumber
{
    /// <summary>
    /// The top is excluded, as with the engine's int range.
    /// </summary>
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Both ends included, as with the engine's float range.
    /// </summary>
    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
