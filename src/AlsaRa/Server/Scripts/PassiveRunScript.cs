/*
 * Makes the caster run for a time after the ability is used. OnEventTriggered stores the ability
 * arguments and calls Activate. Activate adds a movement bonus, starts a timer whose length
 * depends on the ability level, marks the creature IsRunning, subscribes three handlers and plays
 * the run animation. The run ends through Deactivate in any of these cases: the timer expires, the
 * caster is about to use an instant ability, it starts a basic attack, or its state changes to
 * anything other than moving or attacking. Entering the Attack state pushes the caster forward
 * instead. Deactivate undoes every change and destroys the script's GameObject.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;
using System.Collections.Generic;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script that make a creature run while the script is enabled
    /// </summary>
    public class PassiveRunScript : BaseScript
    {
        /// <summary>
        /// Seconds of running left; set in Activate from the ability level.
        /// </summary>
        private float Timer;
        /// <summary>
        /// A single instance is kept so that the Remove call in Deactivate finds the same object
        /// that Activate added.
        /// </summary>
        private MovementBonusModifierData MovementModifier = new MovementBonusModifierData();
        private Creature CreatureRef;
        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
           
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                // These must be stored before Activate runs, because Activate reads the ability
                // level from them to pick the timer.
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as PassiveRunScriptData;
                CreatureRef = SavedAbilityArgs.CasterRef;
                Activate(SavedAbilityArgs.CasterRef);
            }
        }

        /// <summary>
        /// Counts down every frame. When the time runs out the run is deactivated.
        /// </summary>
        private void Update()
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                Deactivate(CreatureRef);
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            var data = DataRef as PassiveRunScriptData;
            MovementModifier.Amount = data.BonusMovement;
            creatureRef.ExtraMovementBonus.Add(MovementModifier);
            // TimeLength is indexed by ability level, so a level 1 ability uses TimeLength[1].
            Timer = data.TimeLength[SavedAbilityArgs.AbilityRef.Level];
            CreatureRef.AddModifiedState(ModifiedStateId.IsRunning);

            creatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            creatureRef.SubscribeEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, OnUseAbility);
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
            creatureRef.GetComponent<CreatureAnimationClientObject>().Run(data.BonusMovement);
        }

        private void OnUseAbility(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Only instant abilities end the run; any other ability leaves it going.
            if((eventArgs as UseAbilityEventData).AbilityRef.MyData<AbilityData>().IsInstant)
            {
                Deactivate(CreatureRef);
            }
        }

        private void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var args = eventArgs as PerformBasicAttackEventData;
            var data = DataRef as PassiveRunScriptData;

            // Only level 2 adds PiercesBlock.
            if (SavedAbilityArgs.AbilityRef.Level == 2)
            {
                args.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
            }

            // Starting a basic attack ends the run. The modifier is added first so that it still
            // applies to this attack.
            Deactivate(CreatureRef);
            
        }

        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var args = eventArgs as StateChangedEventData;
            // Move and DirectionalMove keep the run going. Attack pushes the caster forward, and
            // any other state ends the run.
            if (args.NewState != StateId.Move && args.NewState != StateId.DirectionalMove)
            {
                if (args.NewState == StateId.Attack)
                {
                    var data = DataRef as PassiveRunScriptData;
                    // The push follows the caster's facing: Right gives (1,0), and any other
                    // facing gives (-1,0).
                    if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                    {
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1, 0), data.RunAttackSkiteSpeed, data.RunAttackSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    }
                    else
                    {
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1, 0), data.RunAttackSkiteSpeed, data.RunAttackSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    }
                }
                else
                {
                    Deactivate(CreatureRef);
                }
            }
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            // The walk animation is switched on only when the creature is still moving.
            if (creatureRef.State == StateId.Move || creatureRef.State == StateId.DirectionalMove)
                creatureRef.GetComponent<CreatureAnimationClientObject>().Walk(false);
            var data = DataRef as PassiveRunScriptData;
            creatureRef.RemoveModifiedState(ModifiedStateId.IsRunning);
            // Removes the same modifier instance that Activate added, so the movement bonus ends.
            creatureRef.ExtraMovementBonus.Remove(MovementModifier);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, OnUseAbility);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
            GameObject.Destroy(gameObject);

        }
    }
}
