/// <summary>
/// How an ability is cast: on use, or always on while learned.
/// </summary>
public enum SuperAbilityCastMethodId
{
    Active,
    Passive
}
