/*
 * Area event payload pairing a creature id with a building id for EnterInsideBuilding.
 */
using UnityEngine;

public class AreaEvent_EnterInsideBuilding_Data : AreaEventDataParams
{
    public ClientServerUniqueId CreatureId;
    public ClientServerUniqueId BuildingId;

    public override ServerEventId Id { get { return ServerEventId.EnterInsideBuilding; } }
}
