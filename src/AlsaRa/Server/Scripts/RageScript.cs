/*
 * Gives basic attacks more damage as the creature loses health. On each health change it works out
 * a rage level from the missing health and shows a text event when that level changes. Each
 * outgoing basic-attack damage source then gets the level times DamageBonus as flat extra damage.
 */
using AlsaRa;
using AlsaRa.Server;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	/// <summary>
	/// A script simulating the bonus of Rage
	/// </summary>
	public class RageScript : BaseScript
	{
		private Creature CreatureRef;
		/// <summary>
		/// The rage level: one level per full MissingHealthPoints of health missing.
		/// </summary>
		private int CurrentBonus = 0;

		protected override void Activate(Creature creatureRef)
		{
			CreatureRef = creatureRef;
			CreatureRef.SubscribeEvent(GameServerObjectEventId.OnHealthModified, OnHealthModified);
			CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
		}

		private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			var data = DataRef as RageScriptData;
			var args = eventArgs as DamageSourceEventArgs;

			// Damage sources that are not basic attacks get no rage bonus.
			if (!args.IsBasicAttack)
				return;
			// Each rage level adds DamageBonus to the blow.
			args.FlatDamageModifier += CurrentBonus * data.DamageBonus;
		}

		private void OnHealthModified(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			var data = DataRef as RageScriptData;
			var args = eventArgs as HealthModifiedEventData;

			// The level is recalculated only while health is below max.
			if (args.NewHealth < args.NewMaxHealth)
			{
				var oldBonus = CurrentBonus;
				// Example: max health 100, health 55 and MissingHealthPoints 20 give 45/20 = 2.25,
				// which the int cast truncates to 2.
				CurrentBonus =(int) ((args.NewMaxHealth - args.NewHealth) / data.MissingHealthPoints);

				// Text is shown only when the level changes. A level of 0 shows "Unraged!" instead
				// of the count.
				if (oldBonus != CurrentBonus)
				{
					var text = string.Format("Rage({0})!", CurrentBonus);
					if (CurrentBonus == 0)
						text = "Unraged!";
					PlayTextInfoEvent(CreatureRef, text);
				}
			}
		}
	}
}
