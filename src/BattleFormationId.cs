/// <summary>
/// How a spawned group lines up.
/// </summary>
public enum BattleFormationId
{
    None
}
