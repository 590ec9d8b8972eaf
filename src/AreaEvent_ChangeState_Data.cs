/*
 * Area event payload with a creature's new state and sub-state; AnimationSpeed is 1 unless the
 * sender sets it.
 */
using UnityEngine;

public class AreaEvent_ChangeState_Data : AreaEventDataParams
{
    public ClientServerUniqueId CreatureId;
    public StateId NewState;
    public CreatureSubStateId SubState;
    public float AnimationSpeed = 1.0f;
    override public ServerEventId Id { get { return ServerEventId.ChangeState; } }
}
