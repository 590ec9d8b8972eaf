/*
 * Holds a gate object and a walk-to point for an arena entrance, with no logic of its own.
 */
using UnityEngine;


namespace AlsaRa.Server.Triggers
{
    public class GladiatorWaveEntranceTrigger : BaseTrigger
    {
        public GameObject Gate;


        public GameObject PointToWalkToEnterArena;
    }
}
