/// <summary>
/// World object instance data that also stores a storage-marked ExitToWhere id.
/// </summary>
public class ExitZoneInstanceTriggerData : WorldObjectInstanceData
{
	[AbstractStorageField]
	public ExitZoneToWhereId ExitToWhere;
}
