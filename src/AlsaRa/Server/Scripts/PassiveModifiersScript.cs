/*
 * Changes a creature's basic attacks according to its data. Before each basic attack it adds the
 * PiercesBlock modifier when the data flag is set, and after each attack it stuns the defenders
 * for the configured duration when that value is positive. Activate subscribes the handlers on the
 * creature, and Deactivate removes the same handlers and then destroys this script's GameObject.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script that can modify a number of basic things for a creature
    /// </summary>
    public class PassiveModifiersScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        private Creature CreatureRef;
        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
        }

        /// <summary>
        /// Unsubscribes exactly the three handlers that Activate added, so none of them keeps
        /// firing after the script is gone.
        /// </summary>
        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);

            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);

            // Destroys the GameObject that carries this script, so Deactivate ends its life as
            // well.
            GameObject.Destroy(gameObject);
        }

        private void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as PassiveModifiersScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            // The modifier is added before the attack is performed, so it applies to that same
            // attack.
            if (data.PiercesBlock)
            {
                args.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
            }
        }

        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as PassiveModifiersScriptData;
            var args = eventArgs as DamageSourceEventArgs;

            if (args.AttackSpecialId != name)
            { 
                return;
            }
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var args = eventArgs as PerformBasicAttackEventData;
            var data = DataRef as PassiveModifiersScriptData;

            // A value of zero or below turns the stun off.
            if (data.StunAfterAttack > 0)
            {
                // Every entry in DefenderRef is stunned, whether or not it dodged or blocked.
                for (int i = 0; i < args.DefenderRef.Count; i++)
                {
                    args.DefenderRef[i].Stun(data.StunAfterAttack);
                }
            }
        }
    }
}
