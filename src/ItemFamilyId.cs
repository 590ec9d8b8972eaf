/// <summary>
/// The families an item can belong to.
/// </summary>
public enum ItemFamilyId
{
    None,
    Axes,
    Knifes,
    Pickaxes,
    LiquidContainer,
    ShearingTools
}
