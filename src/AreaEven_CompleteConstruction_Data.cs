/*
 * Area event payload naming the building whose construction completed, identified as
 * CompleteConstruction.
 */
using UnityEngine;

public class AreaEven_CompleteConstruction_Data : AreaEventDataParams
{
    public ClientServerUniqueId BuildingId;


    public override ServerEventId Id { get { return ServerEventId.CompleteConstruction; } }
}
