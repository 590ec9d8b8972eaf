/// <summary>
/// What a push does to the creature pushed.
/// </summary>
public enum PushbackType
{
    StunPushback,
    SkiteWithNoStateChange
}
