/*
 * Holds a formation id and gladiator templates set in the inspector. Its event handler only
 * forwards events to the base trigger.
 */
using UnityEngine;


namespace AlsaRa.Server.Triggers
{
    public class SpawnGladiatorFormationTrigger : BaseTrigger
    {
        public BattleFormationId Formation;
        public GladiatorTemplateData[] Gladiators;

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);
        }
    }
}
