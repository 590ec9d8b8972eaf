/*
 * Area event payload for an equip, with item and creature ids plus a PrefabPath string that the
 * other item events lack.
 */
using UnityEngine;

 public class AreaEvent_ItemEquipedUpByCreature_Data: AreaEventDataParams
 {
    public string PrefabPath;
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;

    public override ServerEventId Id { get { return ServerEventId.ItemEquipedUpByCreature; } }
}
