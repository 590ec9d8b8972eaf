/// <summary>
/// Hair colours.
/// </summary>
public enum AvatarHairColorId
{
}
