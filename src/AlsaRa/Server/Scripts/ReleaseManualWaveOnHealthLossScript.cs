/*
 * Releases manual arena waves as the creature's health falls, but only while a campaign is active.
 * After each damage source, it checks whether health has dropped below the next percent threshold;
 * if so, it releases the wave with that index from the GladiatorWaveManagerTrigger and moves on to
 * the next threshold. Just before the creature dies, every other active, living creature of its
 * faction under CreaturesRoot surrenders, and the battle is ended manually.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;
using AlsaRa.Server.Triggers;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script releasing manual arena waves as the creature loses health
    /// </summary>
    public class ReleaseManualWaveOnHealthLossScript : BaseScript
    {
        private Creature CreatureRef;
        /// <summary>
        /// Index of both the next threshold to check and the wave to release. It only ever
        /// increases.
        /// </summary>
        private int NextWaveIndex = 0;

        private void Update()
        {
            
        }
        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            CreatureRef = creatureRef;
            // Outside a campaign nothing is subscribed. Deactivate applies the same check, so it
            // unsubscribes only what was subscribed here.
            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                var data = DataRef as ReleaseManualWaveOnHealthLossScriptData;
                CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, OnAfterReceiveDamageSource);
                CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeDeath, OnBeforeDeath);
            }
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, OnAfterReceiveDamageSource);
                CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeDeath, OnBeforeDeath);
            }
        }

        private void OnBeforeDeath(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Only direct children of CreaturesRoot are checked.
            for (int i = 0; i < ZoneManager.Instance.CreaturesRoot.transform.childCount; i++)
            {
                var creature = ZoneManager.Instance.CreaturesRoot.transform.GetChild(i).GetComponent<Creature>();
                if (creature != null)
                {
                    if (creature.gameObject.activeInHierarchy)
                    {
                        if (creature != CreatureRef)
                        {
                            if (creature.CreatureDataRef.FactionReference == CreatureRef.CreatureDataRef.FactionReference)
                            {
                                if (creature.State != StateId.Dead)
                                {
                                    // Allies die with DeathType.Surrender and no killer.
                                    creature.Die(null, DeathType.Surrender);
                                }
                            }
                        }
                    }
                }
            }

            // The battle is ended after all allies have surrendered.
            ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().ManuallyEndBattle();
        }

        private void OnAfterReceiveDamageSource(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as ReleaseManualWaveOnHealthLossScriptData;

            // Example: health 40 of 100 gives 40, which is below a threshold of 50. At most one
            // threshold is passed per damage event, so a single hit that drops health below both
            // 75 and 50 releases wave 0 now and wave 1 on the next hit.
            if (CreatureRef.State != StateId.Dead &&
                NextWaveIndex < data.HealthPercentToTrigger.Length &&
                CreatureRef.Attributes.Health / CreatureRef.Attributes.MaxHealth * 100 < data.HealthPercentToTrigger[NextWaveIndex])
            {
                var trigger = ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
                // An inactive wave trigger gets no wave, but the index still moves past that
                // threshold.
                if (trigger.gameObject.activeInHierarchy)
                {
                    trigger.ReleaseManualWave(NextWaveIndex);
                }
                NextWaveIndex++;
            }
        }
    }
}
