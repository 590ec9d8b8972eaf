/*
 * Holds an ability's level and owning creature, and passes each channeling query or notification
 * on to the ability's scripts in list order. On the Created event, a passive ability raises
 * EnablePassive carrying its owner. CreatureOwnerRef must therefore be assigned before Created is
 * handled.
 */
using UnityEngine;
using System;

namespace AlsaRa.Server
{

    public class ServerAbilityCastTargetData : GameObjectEventArgs
    {
        public Creature Caster;
        public Vector2 TargetLocation;
        public WorldServerObject TargetObject;
        /// <summary>
        /// Nullable, so a cast can leave the level unset.
        /// </summary>
        public int? UseSpecificLevel;
        public ComboHotkeyId ActiveCombo;
    }

    [Serializable]
    public class Ability : ScriptedWorldObject
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized ability has no owner until one is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        public Creature CreatureOwnerRef;

        public int Level;


        /// <summary>
        /// Returns true at the first script that allows leaving; false if none does or the list is
        /// empty.
        /// </summary>
        public bool CanLeaveChannelingModeToAttack()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                if (Scripts[i].CanLeaveChannelingModeToAttack())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Every script is told; no script can stop the request reaching the rest.
        /// </summary>
        public void StopChannelingAsSoonAsYouCan()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].StopChannelingAsSoonAsYouCan();
            }

        }

        public virtual void OnMoveDuringChanneling()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].OnMoveDuringChanneling();
            }
        }

        public virtual void OnStopMovingDuringChanneling()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].OnStopMovingDuringChanneling();
            }
        }

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            // The base handler runs before the Created case below.
            base.OnEventTriggered(eventId, eventArgs);

            switch (eventId)
            {
                case GameServerObjectEventId.Created:

                    // Only abilities with the Passive cast method enable themselves here, with the
                    // owner as the passive's creature.
                    if (MyData<AbilityData>().CastMethod == SuperAbilityCastMethodId.Passive)
                    {
                        RaiseEvent(GameServerObjectEventId.EnablePassive, new PassiveAbilityData() { CreatureRef = CreatureOwnerRef });
                    }


                    break;

            }
        }
    }
}
