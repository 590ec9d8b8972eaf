/*
 * Arguments for OnUseAbility: the casting creature, the ability instance, its cast targets and a
 * list of cast states.
 */
using System.Collections.Generic;
using UnityEngine;

using AlsaRa;
using AlsaRa.Server;

namespace AlsaRa.Server
{
    public class UseAbilityEventData : GameObjectEventArgs
    {
        public Creature CasterRef;
        public Ability AbilityRef;
        public ServerAbilityCastTargetData Targets;
        public List<ModifiedStateId> CastState;
    }
}
