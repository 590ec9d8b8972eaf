/*
 * When an ability-use event arrives, this records the caster and starts a roll. The roll grants
 * protective modified states, adds a movement speed modifier and moves the creature horizontally
 * the way it faces while the roll animation plays. Update counts a timer down at the per-level
 * speed, and Deactivate runs when it reaches zero or when the caster turns Dead, Stunned or Hurt.
 * Deactivate undoes the states, modifier and subscriptions, then destroys the script's GameObject.
 * Basic attacks landing mid-roll list the caster as a dodger, and any dodge awards crowd favor at
 * the end.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	public class RollDodgeScript : BaseScript
	{
		public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			if (eventId == GameServerObjectEventId.OnUseAbility)
			{
				// Must be stored before Activate, which reads CastState and CasterRef from it.
				SavedAbilityArgs = eventArgs as UseAbilityEventData;
				RollDodgeScriptData rollDodgeScriptData = DataRef as RollDodgeScriptData;
				// CreatureRef is the field that Activate's direction logic, the attack handler and
				// Deactivate's stop calls use.
				CreatureRef = SavedAbilityArgs.CasterRef;
				// This only logs; the roll still activates.
				if (CreatureRef.IsInModifiedState(ModifiedStateId.RollDodge))
				{
					Debug.Log("BUG: trying to roll while in roll....");
				}
				
				// the activate will move us to the position
				Activate(SavedAbilityArgs.CasterRef);
			}
		}

		void Update()
		{
			RollDodgeScriptData rollDodgeScriptData = DataRef as RollDodgeScriptData;
			// Timer starts at the animation length and drops by deltaTime times the level's Speed,
			// so a 0.8 s animation at Speed 2 ends after 0.4 real seconds.
			Timer -= Time.deltaTime * rollDodgeScriptData.Speed[GetComponent<Ability>().Level];
			CreatureData.AnimationData animationData = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("rollover");
			
			if (Timer <= 0f)
			{
				// Deactivate destroys this GameObject, which stops further Update calls.
				Deactivate(CreatureRef);
			}
		}

		protected override void Activate(Creature creatureRef)
		{
			base.Activate(creatureRef);
			RollDodgeScriptData rollDodgeScriptData = (DataRef as RollDodgeScriptData);	
			float moveAmount = rollDodgeScriptData.Distance;
			if (SavedAbilityArgs.CastState.Contains(ModifiedStateId.IsRunning))
			{
				moveAmount = rollDodgeScriptData.RunDistance;
			}
			CreatureData.AnimationData animationData = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("rollover");
			
			// Distance divided by the real roll duration gives a speed: Distance 2, length 0.8,
			// Speed 2 gives 2 / 0.4 = 5.
			BonusMovementModifier.Amount = moveAmount / (animationData.LengthInSeconds / rollDodgeScriptData.Speed[GetComponent<Ability>().Level]);
			creatureRef.AddModifiedState(ModifiedStateId.CannotBeAttacked);
			creatureRef.AddModifiedState(ModifiedStateId.CannotFlyfall);
			creatureRef.AddModifiedState(ModifiedStateId.CannotBeStuned);
			creatureRef.AddModifiedState(ModifiedStateId.ImmuneToPushDirection);
			creatureRef.AddModifiedState(ModifiedStateId.RollDodge);
			creatureRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
			// The same modifier instance goes into both clamp lists so Deactivate can remove it by
			// reference.
			creatureRef.MinMovementSpeedRequiredClamps.Add(BonusMovementModifier);
			creatureRef.MaxMovementSpeedRequiredClamps.Add(BonusMovementModifier);

			// Counted in animation seconds; Update scales the countdown by Speed.
			Timer = animationData.LengthInSeconds;
			// Defaults to right; only Left facing flips it.
			Direction = new Vector2(1f, 0f);
			if (CreatureRef.ForwardDirection == CreatureForwardDirectionId.Left)
			{
				Direction = new Vector2(-1f, 0f);
			}

			CreatureRef.DirectionMovement.BeginMove();
			CreatureRef.DirectionMovement.UpdateDirection(Direction);
			// Deactivate unsubscribes these same method delegates, so the handler names must stay
			// matched.
			creatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
			creatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
			

			// Uses the same Speed factor as the timer so the animation and the roll finish
			// together.
			creatureRef.GetComponent<CreatureAnimationClientObject>().PlayAnimation("rollover", false, rollDodgeScriptData.Speed[GetComponent<Ability>().Level]);
			SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayRollDodge();
		}

		void OnBeforeReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			PerformBasicAttackEventData performBasicAttackEventData = eventArgs as PerformBasicAttackEventData;
			performBasicAttackEventData.CreaturesWhoDodgedAttack.Add(CreatureRef);
			// Counts every dodged attack; Deactivate only checks for more than zero.
			AttacksDodged++;
		}
		void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			StateChangedEventData stateChangedEventData = eventArgs as StateChangedEventData;
			// Only these three states end the roll early; any other new state is just logged.
			if (stateChangedEventData.NewState == StateId.Dead || stateChangedEventData.NewState == StateId.Stunned || stateChangedEventData.NewState == StateId.Hurt)
			{
				Debug.Log("deacitaved dodge due to state: " + stateChangedEventData.NewState.ToString());
				Deactivate(CreatureRef);
			}
			else
			{
				Debug.Log("roll dodge state changed: " + stateChangedEventData.NewState.ToString());
			}
		}

		protected override void Deactivate(Creature creatureRef)
		{
			base.Deactivate(creatureRef);
			if (AttacksDodged > 0)
			{
				creatureRef.AwardCrowdFavorIfIAmHero(CrowdPleasureId.MultiDodgeWithRoll, 0);
			}
			RollDodgeScriptData rollDodgeScriptData = DataRef as RollDodgeScriptData;
			
			// Clears the command lock and stops both movement systems before removing the modifier
			// and remaining states.
			creatureRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
			CreatureRef.MovementController.StopMoving();
			CreatureRef.DirectionMovement.StopMoving();
			creatureRef.MinMovementSpeedRequiredClamps.Remove(BonusMovementModifier);
			creatureRef.MaxMovementSpeedRequiredClamps.Remove(BonusMovementModifier);
			creatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
			creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
			creatureRef.RemoveModifiedState(ModifiedStateId.RollDodge);
			creatureRef.RemoveModifiedState(ModifiedStateId.CannotBeAttacked);
			creatureRef.RemoveModifiedState(ModifiedStateId.CannotBeStuned);
			creatureRef.RemoveModifiedState(ModifiedStateId.CannotFlyfall);
			creatureRef.RemoveModifiedState(ModifiedStateId.ImmuneToPushDirection);
			creatureRef.Stop(false);
			UnityEngine.Object.Destroy(gameObject);
		}
		/// <summary>
		/// Created once per script instance and shared by Activate and Deactivate.
		/// </summary>
		MovementBonusModifierData BonusMovementModifier = new MovementBonusModifierData();
		private float Timer;
		Creature CreatureRef;
		UseAbilityEventData SavedAbilityArgs;
		Vector2 Direction;
		int AttacksDodged;
	}
}
