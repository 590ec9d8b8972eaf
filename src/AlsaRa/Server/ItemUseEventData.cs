/*
 * Carries the creature and the item involved in an item use event.
 */
using UnityEngine;


namespace AlsaRa.Server
{
    public class ItemUseEventData : GameObjectEventArgs
    {
        public Creature CreatureRef;
        public Item ItemRef;
    }
}
