/*
 * Tracks how many enemies the creature kills with basic attacks before an enemy basic attack lands
 * on it, and switches it into the HighMorale modified state once that streak reaches the
 * configured kill count. While HighMorale is on, every damage source the creature applies gets an
 * extra percent amplification. The attack and hurt handlers return early during HighMorale, so the
 * streak counters stay frozen until the state ends. A countdown set on entry is decremented each
 * frame in Update; when it runs out, LeaveHighMorale removes the state and zeroes both counters.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script simulating the bonus of morale
    /// </summary>
    public class MoraleScript : BaseScript
    {
        /// <summary>
        /// Set once in Activate; every handler below reads the creature's state through it.
        /// </summary>
        private Creature CreatureRef;
        /// <summary>
        /// Counts successful basic attacks since the creature was last hit; reset by a received
        /// attack and on leaving HighMorale.
        /// </summary>
        private int AttacksInARowWithoutBeingHurt = 0;
        /// <summary>
        /// One kill per dead defender, so a single attack that kills two creatures adds two.
        /// </summary>
        private int KillsMadeInRowWithoutBeingHurt = 0;
        /// <summary>
        /// Seconds left in HighMorale; null means no countdown is running and Update does nothing.
        /// </summary>
        private float? Timer;
        private int TimesEnteredHighMorale = 0;
        private string AttackSpecialId
        {
            get
            {
                return "CriticalStrikeScript";
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterReceiveBasicAttackFromEnemy, OnAfterReceiveBasicAttackFromEnemy);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);

            var data = DataRef as MoraleScriptData;
        }

        /// <summary>
        /// Unity calls this every frame; subtracting Time.deltaTime makes the countdown run in
        /// seconds, e.g. a 5 second stay lasts about 300 frames at 60 fps.
        /// </summary>
        private void Update()
        {
            if (Timer != null)
            {
                Timer -= Time.deltaTime;
                if (Timer <= 0)
                {
                    LeaveHighMorale();
                }
            }
        }

        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as MoraleScriptData;
            var args = eventArgs as DamageSourceEventArgs;

            // Outside HighMorale, outgoing damage is left unchanged.
            if (!CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
                return;

            // Adds to any percent already set by other handlers, so bonuses stack by addition.
            args.PercentDamageModifier += data.DamagePercentAmplify;
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Attacks made during HighMorale do not build a new streak.
            if (CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
                return;

            var data = DataRef as MoraleScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            // An attack that hit nothing counts neither as an attack nor as a kill.
            if (args.DefenderRef == null || args.DefenderRef.Count == 0)
                return;

            for (int i = 0; i < args.DefenderRef.Count; i++)
            {
                if (args.DefenderRef[i].State == StateId.Dead)
                {
                    KillsMadeInRowWithoutBeingHurt++;
                }
            }

            AttacksInARowWithoutBeingHurt++;

            // Example: with a threshold of 3, killing 2 creatures and then 1 more triggers entry
            // on the second attack.
            if (KillsMadeInRowWithoutBeingHurt >= data.KillsInRowToEnterHighMorale)
            {
                EnterHighMorale();
            }
        }

        private void OnAfterReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Being hit during HighMorale neither ends the state nor resets anything; only the
            // timer ends it.
            if (CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
                return;

            var data = DataRef as MoraleScriptData;

            // Any enemy basic attack that lands breaks both streaks.
            AttacksInARowWithoutBeingHurt = 0;
            KillsMadeInRowWithoutBeingHurt = 0;
        }

        private void EnterHighMorale()
        {
            // Guard so a repeated call cannot restart the timer or count a second entry.
            if (CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
                return;

            var data = DataRef as MoraleScriptData;
            CreatureRef.AddModifiedState(ModifiedStateId.HighMorale);
            Timer = data.MaxTimeToStayInHighMorale;
            TimesEnteredHighMorale++;
            PlayTextEffect("DefaultTextEffect", CreatureRef.transform.position, "High Morale");
        }

        private void LeaveHighMorale()
        {
            if (!CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
                return;

            // Clearing the timer stops Update from calling this again on later frames.
            Timer = null;
            // The counters were frozen during HighMorale, so they are zeroed here and the next
            // streak starts from nothing.
            AttacksInARowWithoutBeingHurt = 0;
            KillsMadeInRowWithoutBeingHurt = 0;
            CreatureRef.RemoveModifiedState(ModifiedStateId.HighMorale);
            PlayTextEffect("DefaultTextEffect", CreatureRef.transform.position, "Normal Morale");
        }

    }
}
