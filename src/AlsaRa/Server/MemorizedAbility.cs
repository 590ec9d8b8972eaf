using System;

namespace AlsaRa.Server
{
    /// <summary>
    /// One ability slot of a creature: the ability learned there (null when the slot is free), its
    /// level, charges and cooldown, and the live object of a passive ability.
    /// </summary>
    [Serializable]
    public class MemorizedAbility
    {
        public AbilityData DataRef;
        public int SkillLevel;
        public int Charges;
        public float CooldownTimer;
        public Ability PassiveAbilityRef;
    }
}
