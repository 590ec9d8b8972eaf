using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Outcome of one basic attack: who attacked, who defended, damage done, and who blocked or
    /// dodged.
    /// </summary>
    public class PerformBasicAttackEventData : GameObjectEventArgs
    {
        public class BlockData
        {
            public Creature CreatureRef;
            public float PercentDamageBlocked;
        }
        public Creature AttackerRef;
        public List<Creature> DefenderRef;
        public bool IsPrimaryAttack;
        public bool AttackerMissedCompletely;//False if he misses, True if he leaps off a bear and stuff..
        public bool IsSuccesfullHit;
        public string SpecialAttackId;
        public float Damage;
        /// <summary>
        /// Entries are matched by CreatureRef, so a creature can be listed more than once. The
        /// lookups return the first match.
        /// </summary>
        public List<BlockData> CreaturesWhoBlockedAttack = new List<BlockData>();//This is ref to weapon  or shield that blocked it... The actual enemy will be in the Defenderead
        public List<Creature> CreaturesWhoDodgedAttack = new List<Creature>();
        public List<DamageSourceModifierId> DamageModifiers = new List<DamageSourceModifierId>();
        public bool IsPiercingBlockAttack()
        {
            if(DamageModifiers.Contains(DamageSourceModifierId.PiercesBlock))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A PiercesBlock modifier makes every block count as failed, even for creatures listed as
        /// blocking.
        /// </summary>
        public bool HasCreatureBlockedSuccesfully(Creature creatureRef)
        {
            if (DamageModifiers.Contains(DamageSourceModifierId.PiercesBlock))
            {
                return false;
            }
            for(int i = 0; i < CreaturesWhoBlockedAttack.Count;i++)
            {
                if(CreaturesWhoBlockedAttack[i].CreatureRef == creatureRef)
                {
                    //at least one has been blocked
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ignores PiercesBlock, so it can return block data for an attack that
        /// HasCreatureBlockedSuccesfully says got through. Returns null if the creature did not
        /// block.
        /// </summary>
        public BlockData GetBlockData(Creature creatureRef)
        {
            for (int i = 0; i < CreaturesWhoBlockedAttack.Count; i++)
            {
                if (CreaturesWhoBlockedAttack[i].CreatureRef == creatureRef)
                {
                    //at least one has been blocked
                    return CreaturesWhoBlockedAttack[i];
                }
            }
            return null;
        }
    }
}
