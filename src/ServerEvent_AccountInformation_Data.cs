/// <summary>
/// Account payload carrying a land-claim flag and the store credit balance.
/// </summary>
public class ServerEvent_AccountInformation_Data : AreaEventDataParams
{
    override public ServerEventId Id { get { return ServerEventId.AccountInformation; } }
    public bool ClaimedLand;
    public int StoreCreditsBalance;
}
