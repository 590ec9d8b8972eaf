/*
 * Area event payload pairing a creature id with a building id for ExitInsideOfBuilding.
 */
using UnityEngine;

public class AreaEvent_ExitInsideOfBuilding_Data : AreaEventDataParams
{
    public ClientServerUniqueId CreatureId;
    public ClientServerUniqueId BuildingId;

    public override ServerEventId Id { get { return ServerEventId.ExitInsideOfBuilding; } }
}
