/// <summary>
/// The data of a gladiator, an avatar that wears clothes and fights with a weapon.
/// </summary>
public class AvatarData : CreatureData
{
}
