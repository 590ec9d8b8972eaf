/*
 * Area event payload for a creature's belly, with ConsumedFood asset ids and TimeConsumed
 * timestamps sent as two arrays.
 */
using System;
using UnityEngine;

public class AreaEvent_CreatureBelly_Data : AreaEventDataParams
{
    public ClientServerUniqueId CreatureId;
    public AssetId[] ConsumedFood;
    public DateTime[] TimeConsumed;

    public override ServerEventId Id { get { return ServerEventId.CreatureBelly; } }
}
