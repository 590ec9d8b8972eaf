/// <summary>
/// Where an exit from a zone leads.
/// </summary>
public enum ExitZoneToWhereId
{
}
