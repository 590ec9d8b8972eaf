/// <summary>
/// An object that client and server both know by the same identifier.
/// </summary>
public interface IClientServerUniqueId
{
    ClientServerUniqueId Identifier { get; set; }
}
