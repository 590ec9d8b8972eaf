/*
 * Area event payload giving the item id and the creature id for ItemDropedGroundByCreature.
 */
using UnityEngine;

public class AreaEvent_ItemDropedGroundByCreature_Data : AreaEventDataParams
{
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;

    public override ServerEventId Id { get { return ServerEventId.ItemDropedGroundByCreature; } }
}
