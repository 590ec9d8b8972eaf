/// <summary>
/// The actions a key or pad button can be bound to. None and Undefined are the same unbound
/// value; Count is last.
/// </summary>
public enum HotkeyId
{
    Undefined,
    None = Undefined,
    MoveUp,
    MoveDown,
    MoveLeft,
    MoveRight,
    MainActionButton,
    SecondaryActionButton,
    ThirdActionButton,
    FourthActionButton,
    FifthActionButton,
    SixthActionButton,
    SeventhActionButton,
    EighthActionButton,
    Select,
    Menu,
    Delete,
    Count
}
