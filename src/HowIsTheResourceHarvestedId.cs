/// <summary>
/// How a resource is harvested.
/// </summary>
public enum HowIsTheResourceHarvestedId
{
    Mining,
    WoodChopping,
    SkinDeadBody,
    UseLiquidContainer,
    UseShearingTools
}
