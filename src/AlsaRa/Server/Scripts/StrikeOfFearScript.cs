/*
 * Counts the owner's basic attacks in the script data and, on every MinAttacksToTrigger-th one,
 * frightens the defenders that attack reached. Activate subscribes the handler and Deactivate
 * removes it, so attacks are counted only while the script is active.
 */
namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A passive: every MinAttacksToTrigger basic attacks (counted in TotalAttacks), the
    /// defenders the attack hits are afraid for FearTime.
    /// </summary>
    public class StrikeOfFearScript : BaseScript
    {
        protected override void Activate(Creature creatureRef)
        {
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            StrikeOfFearScriptData data = DataRef as StrikeOfFearScriptData;
            PerformBasicAttackEventData args = eventArgs as PerformBasicAttackEventData;
            // The count rises before the check, so with MinAttacksToTrigger 3 attacks 3, 6 and 9
            // trigger, while attacks 1, 2, 4 and 5 return early.
            data.TotalAttacks++;
            if (data.TotalAttacks % data.MinAttacksToTrigger != 0)
            {
                return;
            }
            foreach (Creature defender in args.DefenderRef)
            {
                // A defender that is already afraid is skipped, so its running fear timer is
                // neither reset nor stacked.
                if (defender.State != StateId.Dead && !args.HasCreatureBlockedSuccesfully(defender) && !args.CreaturesWhoDodgedAttack.Contains(defender) && defender.GetComponent<AfraidScript>() == null)
                {
                    defender.gameObject.AddComponent<AfraidScript>().Timer = data.FearTime;
                }
            }
        }
    }
}
