/// <summary>
/// Facial hair styles; picked by casting a random int.
/// </summary>
public enum AvatarFaciaHairId
{
    None,
    Beard
}
