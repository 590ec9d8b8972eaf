/*
 * Area event payload for construction progress, carrying the building id and an integer array of
 * deposited resource amounts.
 */
using UnityEngine;

public class AreaEven_UpdateConstructionProgress_Data : AreaEventDataParams
{
    public ClientServerUniqueId BuildingId;
    public int[] ResourcePerMaterialDeposited;
    

    public override ServerEventId Id { get { return ServerEventId.UpdateConstructionProgress; } }
}
