/// <summary>
/// What is seen of a gladiator.
/// </summary>
public class AvatarClientObject : CreatureClientObject
{
}
