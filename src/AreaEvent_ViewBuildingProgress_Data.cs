/*
 * Area event payload with a building id, deposited resource amounts, and a flag for whether
 * construction is finished.
 */
using UnityEngine;

public class AreaEvent_ViewBuildingProgress_Data : AreaEventDataParams
{
    public ClientServerUniqueId BuildingId;
    public int[] ResourcePerMaterialDeposited;


    public bool IsConstructionCompleted;

    public override ServerEventId Id { get { return ServerEventId.ViewBuildingProgress; } }
}
