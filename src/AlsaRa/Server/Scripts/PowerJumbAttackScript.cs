/*
 * Runs a jumping attack ability. On OnUseAbility it activates on the caster, which subscribes four
 * handlers, blocks commands from the player and the AI, and adds hurt, stun and flyfall immunity
 * at levels where that is enabled. It then pushes the caster forward, either at once or after a
 * delay counted down in Update, and starts a forward attack that is passed the script's name.
 * Before the attack, it adds CriticalStrike and, at some levels, PiercesBlock. Damage sources
 * tagged with the name get a level-based percent bonus and an extra bonus if the caster was
 * running when it cast. Deactivate runs after the basic attack or when the state leaves Attack; it
 * undoes all of this and destroys the GameObject.
 */
using AlsaRa;
using AlsaRa.Server;
using System.Linq;
using System;
using UnityEngine;
using AlsaRa.Server.Triggers;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// A script implementing the PowerJump
    /// </summary>
    public class PowerJumbAttackScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        private Creature CreatureRef;
        /// <summary>
        /// Seconds until the forward push; null when no push is pending.
        /// </summary>
        private float? DelayToSkite;

        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as PowerJumbAttackScriptData;
                // Activate runs first, so the handlers and state changes are in place before the
                // skite and AttackForward are called.
                Activate(SavedAbilityArgs.CasterRef);

                // A delay of zero or less pushes the caster at once. With a delay of 0.2, for
                // example, Update pushes it about 0.2 seconds later.
                if(data.DelayToSkite <= 0)
                {
                    Skite();
                }
                else
                {
                    DelayToSkite = data.DelayToSkite;
                }

                // name is passed to AttackForward. OnBeforeIApplyDamageSourceToEnemy acts only on
                // damage sources whose AttackSpecialId equals name.
                SavedAbilityArgs.CasterRef.AttackForward(false, name, null, data.AttackAnimation);
            }
        }

        private void Update()
        {
            if(DelayToSkite != null)
            { 
                DelayToSkite -= Time.deltaTime;
                if(DelayToSkite <= 0)
                {
                    // The delay is cleared before Skite so the push happens only once.
                    DelayToSkite = null;
                    Skite();
                }
            }
        }

        private void Skite()
        {
            var data = DataRef as PowerJumbAttackScriptData;
            // The facing decides the sign of the push: Right gives (1,0), and any other facing
            // gives (-1,0).
            if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1, 0), data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
            }
            else
            {
                SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1, 0), data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            var data = DataRef as PowerJumbAttackScriptData;
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, OnStateJustChanged);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
            CreatureRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);

            // The flag array is indexed by the level of the Ability on this same GameObject.
            // Deactivate checks the same index, so it removes exactly the immunities added here as
            // long as the level stays the same.
            if (data.ImmuneToStunAndHurt[GetComponent<Ability>().Level])
            {
                CreatureRef.AddModifiedState(ModifiedStateId.CannotBeHurt);
                CreatureRef.AddModifiedState(ModifiedStateId.CannotBeStuned);
                CreatureRef.AddModifiedState(ModifiedStateId.CannotFlyfall);
            }
        }
        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            var data = DataRef as PowerJumbAttackScriptData;
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, OnStateJustChanged);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
            CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);

            if (data.ImmuneToStunAndHurt[GetComponent<Ability>().Level])
            {
                CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeHurt);
                CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeStuned);
                CreatureRef.RemoveModifiedState(ModifiedStateId.CannotFlyfall);
            }
            GameObject.Destroy(gameObject);
        }

        private void OnStateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var args = eventArgs as StateChangedEventData;
            // Any state other than Attack ends the ability and undoes its effects.
            if(args.NewState != StateId.Attack)
            {
                Deactivate(CreatureRef);
            }
        }

        private void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as PowerJumbAttackScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            // PiercesBlock is added only at levels flagged in the data.
            if(data.PiercesBlock[GetComponent<Ability>().Level])
            { 
                args.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
            }

            // CriticalStrike is added at every level.
            args.DamageModifiers.Add(DamageSourceModifierId.CriticalStrike);
        }

        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as PowerJumbAttackScriptData;
            var args = eventArgs as DamageSourceEventArgs;

            // Damage sources from other attacks pass through unchanged.
            if (args.AttackSpecialId != name)
            {
                return;
            }

            PlayVisualEffect("DefaultShakeEffect", args.Attacker);

            // The bonuses add up. For example, a DamageFactor of 50 for the level plus a running
            // bonus of 25 adds 75 to PercentDamageModifier.
            args.PercentDamageModifier += data.DamageFactor[GetComponent<Ability>().Level];

            // CastState can be null, so it is checked before Contains. IsRunning is the state that
            // PassiveRunScript adds while the creature runs.
            if(SavedAbilityArgs.CastState != null &&
                SavedAbilityArgs.CastState.Contains(ModifiedStateId.IsRunning))
            {
                args.PercentDamageModifier += data.BonusDamagePercentIfRunning;
            }
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as PowerJumbAttackScriptData;

            // One completed basic attack ends the ability.
            Deactivate(CreatureRef);
        }
    }
}
