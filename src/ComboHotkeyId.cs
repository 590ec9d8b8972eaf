/// <summary>
/// The button that must already be active for an ability to trigger as a combo.
/// </summary>
public enum ComboHotkeyId
{
    None,
    BlockMustBeActive,
    RunMustBeActive
}
