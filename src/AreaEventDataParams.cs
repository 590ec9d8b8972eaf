/// <summary>
/// Base of area event payloads; receivers switch on Id and then cast to the matching subclass.
/// </summary>
public abstract class AreaEventDataParams
{
    public abstract ServerEventId Id { get; }
}
