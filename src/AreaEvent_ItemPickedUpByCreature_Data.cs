/*
 * Area event payload giving the item id and the creature id for ItemPickedUpByCreature.
 */
using UnityEngine;

public class AreaEvent_ItemPickedUpByCreature_Data : AreaEventDataParams
{
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;

    public override ServerEventId Id { get { return ServerEventId.ItemPickedUpByCreature; } }
}
