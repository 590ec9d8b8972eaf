/// <summary>
/// The group an ability belongs to.
/// </summary>
public enum AbilityGroupId
{
    Combat
}
