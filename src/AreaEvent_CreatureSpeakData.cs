/*
 * Speech event that names its creature by GameObject rather than by id;
 * ServerPlayer.NotifyPresentation reads a CreatureClientObject from that GameObject.
 */
using UnityEngine;

public class AreaEvent_CreatureSpeakData : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.CreatureSpeak;
        }
    }

    public string Message;

    public GameObject CreatureRef;
}
