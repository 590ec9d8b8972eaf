/// <summary>
/// Which attack sounds a creature makes.
/// </summary>
public enum AttackAudioType
{
    Gladiator,
    GenericAnimal
}
