using UnityEngine;

/// <summary>
/// Eases a value from start to end over timeLength seconds of unscaled time counted from
/// timeStarted, so animations keep playing while the game is paused. Past the end it gives end.
/// </summary>
public static class Interpolations
{
    const float BackOvershoot = 1.70158f;

    public static float GetValue(float start, float end, InterpolationTypeId type, float timeStarted, float timeLength)
    {
        return start + (end - start) * GetProgress(type, timeStarted, timeLength);
    }

    public static Vector2 GetValue(Vector2 start, Vector2 end, InterpolationTypeId type, float timeStarted, float timeLength)
    {
        return start + (end - start) * GetProgress(type, timeStarted, timeLength);
    }

    public static Vector3 GetValue(Vector3 start, Vector3 end, InterpolationTypeId type, float timeStarted, float timeLength)
    {
        return start + (end - start) * GetProgress(type, timeStarted, timeLength);
    }

    /// <summary>
    /// The eased share of the way done, 0 at the start and 1 at the end; the Back kinds go past
    /// these bounds on the way.
    /// </summary>
    static float GetProgress(InterpolationTypeId type, float timeStarted, float timeLength)
    {
        float t = Mathf.Clamp01((Time.unscaledTime - timeStarted) / timeLength);
        switch (type)
        {
            case InterpolationTypeId.SineEaseOut:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case InterpolationTypeId.SineEaseInOut:
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case InterpolationTypeId.BackEaseIn:
                return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
            default: // BackEaseOut
                t -= 1f;
                return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
        }
    }
}
