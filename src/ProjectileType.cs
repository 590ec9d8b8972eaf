/// <summary>
/// How a projectile flies.
/// </summary>
public enum ProjectileType
{
    StraightLine,
    HitTargets
}
