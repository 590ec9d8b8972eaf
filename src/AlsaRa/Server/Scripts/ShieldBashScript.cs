/*
 * On ability use, this locks the caster out of commands, plays the bash animation and effects, and
 * can push the caster forward. It also knocks back or stuns enemies in its forward range. Update
 * repeats that sweep every frame until the animation length, scaled by BashAnimationSpeed, has
 * passed, and AlreadyStuned limits each enemy to one hit per cast. EndSpell runs on timeout or on
 * any caster state change, removing the subscriptions and command lock and destroying the script's
 * GameObject. While active, basic attacks from in front of the caster are recorded as partially
 * blocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	public class ShieldBashScript : BaseScript
	{
		public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			if (eventId == GameServerObjectEventId.OnUseAbility)
			{
				SavedAbilityArgs = eventArgs as UseAbilityEventData;
				ShieldBashScriptData shieldBashScriptData = DataRef as ShieldBashScriptData;
				// Any state change at all ends the spell through StateJustChanged.
				SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
				SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
				SavedAbilityArgs.CasterRef.GetComponent<CreatureAnimationClientObject>().PlayAnimation("bash", false, shieldBashScriptData.BashAnimationSpeed);			
				SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
				// The first sweep happens immediately instead of waiting for the next Update.
				StunAllEnemiesNow();
				PlayVisualEffectBindAndFace("ShieldBashEffect", SavedAbilityArgs.CasterRef);
				if (shieldBashScriptData.OwnerSkitesOnGround)
				{
					// Right facing skites right; any other facing skites left.
					if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
					{
						SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1f, 0f), shieldBashScriptData.OwnerSkiteSpeed, shieldBashScriptData.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange, 0f);
					}
					else
					{
						SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1f, 0f), shieldBashScriptData.OwnerSkiteSpeed, shieldBashScriptData.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange, 0f);
					}
				}
				PlayVisualEffect("DefaultShakeEffect", SavedAbilityArgs.CasterRef);
				// Unity stops coroutines when their GameObject is destroyed, so the sound is lost
				// if EndSpell runs within 0.1 s.
				StartCoroutine(PlayDelayedSfx(0.1f));
			}
		}

		IEnumerator PlayDelayedSfx(float time)
		{
			yield return new WaitForSeconds(time);
			SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayShieldBash();
		}
		void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			// Unlike the timeout path in Update, this path does not call Stop on the caster.
			EndSpell();
		}
		void Update()
		{
			CreatureData.AnimationData animationData = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("bash");
			ShieldBashScriptData shieldBashScriptData = DataRef as ShieldBashScriptData;
			StunAllEnemiesNow();
			Timer += Time.deltaTime;
			// Elapsed time is scaled by the animation speed: a 0.6 s animation at speed 1.5 ends
			// after 0.4 s.
			if (Timer * shieldBashScriptData.BashAnimationSpeed >= animationData.LengthInSeconds)
			{
				EndSpell();
				SavedAbilityArgs.CasterRef.Stop(false);
			}
		}
		void EndSpell()
		{
			SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
			SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
			SavedAbilityArgs.CasterRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
			UnityEngine.Object.Destroy(gameObject);
		}
		void StunAllEnemiesNow()
		{
			ShieldBashScriptData shieldBashScriptData = DataRef as ShieldBashScriptData;
			List<Creature> enemiesInRange = FindAllNonFriendsInForwardAttackRange(SavedAbilityArgs.CasterRef, shieldBashScriptData.BashRange, SavedAbilityArgs.CasterRef.Attributes.VerticalRange, true);
			for (int i = 0; i < enemiesInRange.Count; i++)
			{
				// Rolling enemies are skipped without being added to AlreadyStuned, so a later
				// sweep can still hit them once their roll ends.
				if (!AlreadyStuned.Contains(enemiesInRange[i]) && !enemiesInRange[i].IsInModifiedState(ModifiedStateId.RollDodge))
				{
					// The direction is snapped to pure horizontal ±1; an enemy at the caster's
					// exact x gives 0 and falls to +1.
					Vector2 pushDirection = (enemiesInRange[i].Position - SavedAbilityArgs.CasterRef.Position).normalized;
					pushDirection.y = 0f;
					if (pushDirection.x < 0f)
					{
						pushDirection.x = -1f;
					}
					else
					{
						pushDirection.x = 1f;
					}
					bool targetFacesCaster = false;
					// An equal x counts as facing the caster for either facing direction.
					if (SavedAbilityArgs.CasterRef.Position.x >= enemiesInRange[i].Position.x && enemiesInRange[i].ForwardDirection == CreatureForwardDirectionId.Right)
					{
						targetFacesCaster = true;
					}
					else if (SavedAbilityArgs.CasterRef.Position.x <= enemiesInRange[i].Position.x && enemiesInRange[i].ForwardDirection == CreatureForwardDirectionId.Left)
					{
						targetFacesCaster = true;
					}
					if (shieldBashScriptData.Knockback)
					{
						// A blocker facing the caster is skited twice the distance at speed 2,
						// with no stun.
						if (targetFacesCaster && enemiesInRange[i].IsInModifiedState(ModifiedStateId.Blocking))
						{
							enemiesInRange[i].PushDirection(pushDirection, 2f, shieldBashScriptData.PushBackDistance * 2f, PushbackType.SkiteWithNoStateChange, 0f);
						}
						else
						{
							enemiesInRange[i].FaceDirectionBasedOnPoint(SavedAbilityArgs.CasterRef.Position);
							// Otherwise the enemy is turned toward the caster and sent into
							// FlyFall with the stun length for the ability level.
							enemiesInRange[i].FlyFall(SavedAbilityArgs.CasterRef, 1f, pushDirection, shieldBashScriptData.Speed, shieldBashScriptData.PushBackDistance, shieldBashScriptData.StunLength[SavedAbilityArgs.AbilityRef.Level]);
						}
					}
					else
					{
						// Without knockback, each enemy gets a random shove of 0.14 to 0.2,
						// doubled if it blocks while facing the caster.
						float distance = UnityEngine.Random.Range(0.14f, 0.2f);
						if (targetFacesCaster && enemiesInRange[i].IsInModifiedState(ModifiedStateId.Blocking))
						{
							enemiesInRange[i].PushDirection(pushDirection, 2f, distance * 2f, PushbackType.SkiteWithNoStateChange, 0f);
						}
						else
						{
							enemiesInRange[i].PushDirection(pushDirection, 1f, distance, PushbackType.StunPushback, shieldBashScriptData.StunLength[SavedAbilityArgs.AbilityRef.Level]);
						}
					}
					// Recorded whichever branch ran, so later sweeps in this cast skip this enemy.
					AlreadyStuned.Add(enemiesInRange[i]);
				}
			}
		}
		void OnBeforeReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			BaseScriptData baseScriptData = DataRef;
			PerformBasicAttackEventData performBasicAttackEventData = eventArgs as PerformBasicAttackEventData;
			bool attackerInFront = false;
			// An attacker at the caster's exact x counts as in front for either facing direction.
			if (performBasicAttackEventData.AttackerRef.Position.x >= SavedAbilityArgs.CasterRef.Position.x && SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
			{
				attackerInFront = true;
			}
			else if (performBasicAttackEventData.AttackerRef.Position.x <= SavedAbilityArgs.CasterRef.Position.x && SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Left)
			{
				attackerInFront = true;
			}
			if (attackerInFront)
			{
				performBasicAttackEventData.CreaturesWhoBlockedAttack.Add(new PerformBasicAttackEventData.BlockData
				{
					CreatureRef = SavedAbilityArgs.CasterRef,
					PercentDamageBlocked = SavedAbilityArgs.CasterRef.Attributes.GetRandomBlockChance()
				});
			}
		}
		UseAbilityEventData SavedAbilityArgs;
		float Timer = 0f;
		/// <summary>
		/// Per instance and never cleared; it lasts until the GameObject is destroyed.
		/// </summary>
		List<Creature> AlreadyStuned = new List<Creature>();
	}
}
