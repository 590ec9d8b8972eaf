/// <summary>
/// The easing of an interpolation.
/// </summary>
public enum InterpolationTypeId
{
    SineEaseOut,
    SineEaseInOut,
    BackEaseIn,
    BackEaseOut
}
