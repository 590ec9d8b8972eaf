/*
 * Holds a gate object reference for the player's gladiator entering the arena, with no logic of
 * its own.
 */
using UnityEngine;


namespace AlsaRa.Server.Triggers
{
    public class MyGladiatorEnterArenaTrigger : BaseTrigger
    {
        public GameObject Gate;
    }
}
