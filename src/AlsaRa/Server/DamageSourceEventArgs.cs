/*
 * Carries the details of one damage event between attacker and defender: who is involved, the
 * outcome flags, and modifiers that turn the damage given to the constructor into the amount
 * finally applied.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace AlsaRa.Server
{
    public class DamageSourceEventArgs : GameObjectEventArgs
    {
        public Creature Attacker;
        public bool WasKilledByThisAttack;
        public Creature Defender;
        public bool DamageIsBlockedByMagicalPowers;

        public float FlatDamageModifier;
        public float PercentDamageModifier;
        public float DamageReductionPercent;

        public List<DamageSourceModifierId> DamageModifiers = new List<DamageSourceModifierId>();

        public float OriginalDamage
        {
            get; private set;
        }

        /// <summary>
        /// Applies modifiers in a fixed order: flat bonus first, then Helper.Percent of that sum is
        /// added, then Helper.Percent of the result for the reduction is subtracted, so reductions
        /// also scale the percent bonus.
        /// </summary>
        public float FinalDamageToApply
        {
            get
            {
                float SumFlat = (OriginalDamage + FlatDamageModifier);
                float SumPlus = SumFlat + Helper.Percent(SumFlat, PercentDamageModifier);
                return SumPlus - Helper.Percent(SumPlus, DamageReductionPercent);
            }
        }
        public DamageType AttackDamageType;
        public bool IsBasicAttack;
        public bool Missed;
        public bool EvasionDodge;
        public bool SkipDamage;

        public bool Blocked;
        public String AttackSpecialId;

        public DamageSourceEventArgs(float damage)
        {
            OriginalDamage = damage;         
        }
    }
}
