/// <summary>
/// A state that runs beside the main state.
/// </summary>
public enum CreatureSubStateId
{
    None,
    Channeling
}
