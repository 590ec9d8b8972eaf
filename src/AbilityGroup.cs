/// <summary>
/// The ability groups under their short name; each is the AbilityGroupId value.
/// </summary>
public static class AbilityGroup
{
    public const AbilityGroupId Combat = AbilityGroupId.Combat;
}
