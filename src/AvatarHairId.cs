/// <summary>
/// Hair styles; picked by casting a random int from 0 to 4.
/// </summary>
public enum AvatarHairId
{
    Bald,
    Short,
    Long,
    Curly,
    Tail
}
