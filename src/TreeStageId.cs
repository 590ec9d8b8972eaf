/// <summary>
/// The growth stages of a tree.
/// </summary>
public enum TreeStageId
{
}
