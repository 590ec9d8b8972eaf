/// <summary>
/// What an ability is cast at.
/// </summary>
public enum SuperAbilityCastTarget
{
}
