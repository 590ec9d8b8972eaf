/*
 * After each primary basic attack, pushes each defender that neither dodged nor blocked. The push
 * is purely horizontal, away from the attacker, with the speed and distance taken from the data.
 */
using AlsaRa;
using AlsaRa.Server;
using System.Linq;
using System;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script that pushes back the creatures hit by a primary basic attack
    /// </summary>
    public class PushbackAttackScript : BaseScript
    {
        private Creature CreatureRef;
        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as PushbackAttackScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            // Attacks that are not primary push no one.
            if(args.IsPrimaryAttack)
            {
                for (int i = 0; i < args.DefenderRef.Count; i++)
                {
                    // Defenders that dodged or blocked successfully are left in place.
                    if (!args.CreaturesWhoDodgedAttack.Contains(args.DefenderRef[i]) &&
                          !args.HasCreatureBlockedSuccesfully(args.DefenderRef[i]))
                    {
                       
                        // Only the sign of the horizontal offset is kept. A defender to the left,
                        // such as at x=3 when the attacker is at x=5, is pushed along (-1,0).
                        Vector2 diff = (args.DefenderRef[i].Position - CreatureRef.Position).normalized;
                        diff.y = 0;
                        // A defender at exactly the attacker's x gives 0, which falls into the
                        // else branch and is pushed right.
                        if (diff.x < 0)
                        {
                            diff.x = -1;
                        }
                        else
                        {
                            diff.x = 1;
                        }

                        args.DefenderRef[i].PushDirection(diff, data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    }
                }
            }
        }

    }
}
