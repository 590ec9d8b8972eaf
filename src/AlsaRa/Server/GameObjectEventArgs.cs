/*
 * Declares event payloads derived from GameObjectEventArgs, each holding the data for one kind of
 * event: a state change that can switch an attack to an ability cast, an item being equipped or
 * unequipped, a new forward attack phase, a death, a health change, a created move with its
 * distance, and an arrival point.
 */
using UnityEngine;


namespace AlsaRa.Server
{
    public class StateChangedEventData : GameObjectEventArgs
    {
        public StateId NewState;

        public bool AbandonAttackAndCastAbilityInstead;
        public MemorizedAbility AbilityToCast;
    }

    public class ItemEquipedUnequipedEventData : GameObjectEventArgs
    {
        public Creature CreatureRef;
        public Item ItemRef;
    }

    public class NewAttackForwardPhase : GameObjectEventArgs
    {
        public string UseSpecificAttackAnimation;
        public Creature CreatureRef;
    }

    public class DeathEventData : GameObjectEventArgs
    {
        /// <summary>
        /// A new death event reports a death unless a handler sets this to false.
        /// </summary>
        public bool IsDead = true;
        public Creature DeadUnit;
        public Creature Killer;

        /// <summary>
        /// Takes the killer first and the dead creature second, which is the reverse of the field
        /// order.
        /// </summary>
        public DeathEventData(Creature killer, Creature deadunit)
        {
            Killer = killer;
            DeadUnit = deadunit;
        }
    }

    public class HealthModifiedEventData : GameObjectEventArgs
    {
        public float NewHealth;
        public float NewMaxHealth;
    }

    public class CreatedMoveEventData : GameObjectEventArgs
    {
        public float Distance;
    }

    public class CreatedArriveLocationEventData : GameObjectEventArgs
    {
        public Vector2 FinalPoint;
    }
}
