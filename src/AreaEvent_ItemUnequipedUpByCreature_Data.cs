/*
 * Area event payload giving the item id and the creature id for ItemUnequipedUpByCreature.
 */
using UnityEngine;

public class AreaEvent_ItemUnequipedUpByCreature_Data : AreaEventDataParams
{
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;

    public override ServerEventId Id { get { return ServerEventId.ItemUnequipedUpByCreature; } }
}
