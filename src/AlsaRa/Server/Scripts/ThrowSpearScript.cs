using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// Throws the data's projectile from the caster in its facing, for the weapon's damage times
    /// DamagePercent (or DamageFlat when set); a HitTargets throw flies at the nearest foe within
    /// Range, or straight when there is none. The ability ends at once.
    /// </summary>
    public class ThrowSpearScript : BaseScript
    {
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                Creature caster = (eventArgs as UseAbilityEventData).CasterRef;
                ThrowSpearScriptData data = DataRef as ThrowSpearScriptData;
                List<GameObject> targets = new List<GameObject>();
                Creature nearest = data.ThrowType == ProjectileType.HitTargets ? ZoneManager.Instance.FindNearestEnemyInRangeThatCanBeAttacked(caster, data.Range) : null;
                if (nearest != null)
                {
                    targets.Add(nearest.gameObject);
                }

                float damage = data.DamageFlat != 0 ? data.DamageFlat : Helper.Percent(Random.Range(caster.Attributes.MinDamage, caster.Attributes.MaxDamage), data.DamagePercent);
                Projectile projectile = ZoneManager.Instance.CreateFromPrefab(data.ProjectilePrefab).GetComponent<Projectile>();
                projectile.Type = nearest != null ? ProjectileType.HitTargets : ProjectileType.StraightLine;
                projectile.Launch(caster, caster.ForwardDirection == CreatureForwardDirectionId.Right ? Vector2.right : Vector2.left, targets, damage);
                Object.Destroy(gameObject);
            }
        }
    }
}
