/*
 * When the ability is used, finds the enemy closest to the caster and orders every one of the
 * caster's pets to attack it. If no enemy is found, the pets get no order.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;
using AlsaRa.Server.Triggers;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script Implementing Release Pet ability
    /// </summary>
    public class ReleasePetScript : BaseScript
    {
        private Creature CreatureRef;
        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {

            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as ReleasePetScriptData;
                CreatureRef = SavedAbilityArgs.CasterRef;

                // A null result means no target, and the loop is skipped.
                var enemy = FindClosestEnemyToAttack(CreatureRef);
                if(enemy != null)
                {
                    for(int i = 0; i < CreatureRef.MyPets.Count; i++)
                    {
                        // Each pet is expected to carry a PetAI component, which receives the
                        // attack order.
                        CreatureRef.MyPets[i].GetComponent<PetAI>().GoAttackEnemy(enemy);
                    }
                }
            }
        }
    }
}
