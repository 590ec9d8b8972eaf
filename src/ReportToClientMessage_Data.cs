/// <summary>
/// Area event payload carrying one MessageId status for the client, covering an unknown error,
/// crafting results, memorization, belly space, foundation materials and being inside a building.
/// </summary>
public class ReportToClientMessage_Data : AreaEventDataParams
{
    public enum MessageId
    {
        UnknownError,
        NoMoreResourcesOnObject,
        CraftingSuccesfull,
        AlreadyMemorized,
        NoBellySpace,
        NoFoundationMaterialsInInventory,
        MissingCraftingMaterials,
        NotPossibleWhenInsideBuilding
    }

    override public ServerEventId Id { get { return ServerEventId.ReportToClientMessage; } }

    public MessageId Message;
}
