/// <summary>
/// The sounds AudioManager plays by id.
/// </summary>
public enum SoundFxId
{
    UISelectorMove,
    UISelectorAccept,
    UIError
}
