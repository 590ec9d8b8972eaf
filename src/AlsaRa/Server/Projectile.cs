/*
 * Moves a thrown projectile each frame once Launch has fixed its origin, heading and damage and
 * reset the state for the throw. Update then advances the ground position, lowers and spins the
 * renderer child, and applies hits. DetectCollisionWithEnemies scans the zone's creature root for
 * hostile creatures that overlap the projectile. The DamagedCreatures list lets Update damage each
 * of them at most once per throw. Flight ends when the height runs out, when a blocker is met, or
 * after the first damaging hit if HitFirstEnemyOnly is set; the last two cases switch to a fast
 * vertical drop of the renderer to ground level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server.Scripts;

namespace AlsaRa.Server
{
    /// <summary>
    /// Thrown weapon that travels in a line, spins, loses height over time and damages or is
    /// blocked by hostile creatures whose vertical band contains its ground point.
    /// </summary>
    [Serializable]
	public class Projectile : WorldServerObject
    {
        /// <summary>
        /// Ground-plane origin of the throw; a HitTargets throw aims from it every frame.
        /// </summary>
        protected Vector2 StartingPositionWithoutHeightAdjustment;
        /// <summary>
        /// Heading applied each frame. For HitTargets it is a unit vector; for StraightLine it is
        /// the vector given to Launch, used as is, so its length scales the speed.
        /// </summary>
        [NonSerialized]
        protected Vector2 Direction;
        /// <summary>
        /// Damage dealt once to each creature hit; Launch sets it for each throw.
        /// </summary>
        [NonSerialized]
        public float DamageOnImpact;
        [NonSerialized]
        public Creature ProjectileLauncher;

        /// <summary>
        /// Ground units per second along Direction; for example, a unit heading with TravelSpeed 4
        /// covers 2 units in 0.5 seconds.
        /// </summary>
        public float TravelSpeed;
        /// <summary>
        /// Degrees per second added to or taken from the renderer's z angle during flight.
        /// </summary>
        public float RotationSpeed;

        /// <summary>
        /// Child object drawn for the projectile; its local y stands for height above ground, and
        /// it carries the spin and the mirroring.
        /// </summary>
        public GameObject Renderer;

        /// <summary>
        /// True during the flight phase, from Launch until the height runs out, a block happens, or
        /// a first-only hit lands.
        /// </summary>
        bool IsLaunched;
        /// <summary>
        /// Height lost per second in flight; the vertical drop after a stop runs ten times faster.
        /// </summary>
        public float HeightLossSpeed;
        /// <summary>
        /// Height left in this throw, starting from the renderer's local y; at zero or below, the
        /// flight ends.
        /// </summary>
        float HeightAmount;
        /// <summary>
        /// Horizontal length of the collision segment centred on the projectile's x.
        /// </summary>
        public float SpearLength;
        /// <summary>
        /// Set when a block or a first-only hit stops the flight, so that later frames drop the
        /// renderer to the ground.
        /// </summary>
        bool IsFallingDownVertical;

        public ProjectileType Type;
        /// <summary>
        /// Only the first entry is read, as the aim point for HitTargets throws.
        /// </summary>
        public List<GameObject> Targets;

        public bool HitFirstEnemyOnly;
        public bool ResetRotationWhenReachesGround;
        public bool EnemiesFallOnGroundOnImpact;

        /// <summary>
        /// Creatures already damaged in this throw, so a creature that overlaps for several frames
        /// takes damage only once.
        /// </summary>
        private List<Creature> DamagedCreatures = new List<Creature>();

        /// <summary>
        /// Editor context-menu entry that launches leftward with no launcher, no targets and no
        /// damage.
        /// </summary>
        [ContextMenu("Test")]
        public void Test()
        {
            Launch(null, new Vector2(-1, 0), null, 0);
        }

        public void Launch(Creature launcher, Vector2 direction, List<GameObject> targets, float damage)
        {
            this.Targets = targets;
            this.DamageOnImpact = damage;
            this.ProjectileLauncher = launcher;

            // Without a launcher, the projectile starts from wherever it already is.
            if (launcher != null)
            {
                this.Position = launcher.Position;

                StartingPositionWithoutHeightAdjustment = launcher.Position;
            }
            else
            {
                StartingPositionWithoutHeightAdjustment = this.Position;
            }


            switch (this.Type)
            {
                case ProjectileType.StraightLine:
                    this.Direction = direction;
                    break;
                case ProjectileType.HitTargets:
                    // A HitTargets throw needs a non-null launcher and a non-empty targets list
                    // here. It aims from the launcher toward the first target's current transform
                    // position, taken in x and y.
                    this.Direction = new Vector2(Targets[0].transform.position.x, Targets[0].transform.position.y) - launcher.Position;
                    this.Direction.Normalize();
                    break;
                default:
                    break;
            }

            this.IsLaunched = true;
            // Example: a renderer at local y 2 with HeightLossSpeed 1 flies for 2 seconds before
            // the height runs out.
            this.HeightAmount = this.Renderer.transform.localPosition.y;

            // Clears any spin left by an earlier throw.
            this.Renderer.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

            // Lets creatures hit in an earlier throw be hit again.
            DamagedCreatures.Clear();

            // Cancels a drop left over from an earlier throw.
            this.IsFallingDownVertical = false;




            // The sprite is mirrored for rightward throws and unmirrored for any other, whatever
            // an earlier throw left.
            if (this.Direction.x > 0)
            {
                Renderer.transform.localScale = new Vector3(-Mathf.Abs(Renderer.transform.localScale.x), Renderer.transform.localScale.y, Renderer.transform.localScale.z);
            }
            else
            {
                Renderer.transform.localScale = new Vector3(Mathf.Abs(Renderer.transform.localScale.x), Renderer.transform.localScale.y, Renderer.transform.localScale.z);
            }
        }

        public void Stop()
        {

        }

        public void Update()
        {
            if (this.IsLaunched)
            {
                switch (this.Type)
                {
                    case ProjectileType.StraightLine:
                        break;
                    case ProjectileType.HitTargets:
                        // Re-aims every frame from the fixed ground origin, not from the current
                        // position, toward where the first target is now, so the heading follows a
                        // moving target.
                        this.Direction = new Vector2(Targets[0].transform.position.x, Targets[0].transform.position.y) - this.StartingPositionWithoutHeightAdjustment;
                        this.Direction.Normalize();
                        break;
                    default:
                        break;
                }

                // HeightAmount and the renderer's local y drop by the same amount each frame, so
                // the sprite descends in step with the remaining height.
                this.HeightAmount -= this.HeightLossSpeed * Time.deltaTime;


                // Position is the ground-plane point used for collision; height exists only on the
                // renderer.
                this.Position += this.Direction * this.TravelSpeed * Time.deltaTime;

                this.Renderer.transform.localPosition -= new Vector3(0, this.HeightLossSpeed * Time.deltaTime, 0);

                Vector3 eulerAngles = this.Renderer.transform.rotation.eulerAngles;
                // Only a heading equal to (1, 0) spins the sprite with decreasing z; every other
                // heading, including normalized HitTargets headings, spins the other way.
                if (Direction == new Vector2(1, 0))
                {
                    eulerAngles.z -= (this.RotationSpeed) * Time.deltaTime;
                }
                else
                {
                    eulerAngles.z += (this.RotationSpeed) * Time.deltaTime;
                }
                this.Renderer.transform.rotation = Quaternion.Euler(eulerAngles);


                // A null result means no ZoneManager exists, and hit handling is skipped for this
                // frame.
                List<Creature> damagedCreatures = this.DetectCollisionWithEnemies();

                if (damagedCreatures != null)
                {
                    // A block, or a first hit when only the first enemy is hit, ends the flight and
                    // the creatures after it in this frame's list.
                    for (int i = 0; i < damagedCreatures.Count && this.IsLaunched; i++)
                    {
                        // Creatures already damaged in this throw are skipped. A blocker is never
                        // added to the list, but the block ends the flight anyway.
                        if (this.DamagedCreatures.Contains(damagedCreatures[i]) == false)
                        {
                            if (damagedCreatures[i].IsInModifiedState(ModifiedStateId.Blocking))
                            {
                                IsFallingDownVertical = true;
                                IsLaunched = false;

                                ArenaAudioManager.Instance.PlaySwordHitShield(damagedCreatures[i].Attributes.ShieldMaterial);

                                GameObject shieldImpact = BaseScript.PlayVisualEffect("ShieldBlockImpactFx", damagedCreatures[i]);

                                if(shieldImpact != null && damagedCreatures[i].ForwardDirection == CreatureForwardDirectionId.Right)
                                {
                                    shieldImpact.transform.localScale = new Vector3(-shieldImpact.transform.localScale.x, shieldImpact.transform.localScale.y, shieldImpact.transform.localScale.z);
                                }
                            }
                            else
                            {
                                this.DamagedCreatures.Add(damagedCreatures[i]);
                                // Damage is applied before the death check below, so a hit that
                                // kills skips the fall.
                                damagedCreatures[i].ReceiveDamageSource(this.DamageOnImpact, this.ProjectileLauncher, DamageType.Physical, false);

                                if(EnemiesFallOnGroundOnImpact)
                                {
                                    if(damagedCreatures[i].State != StateId.Dead)
                                    {
                                        // Knockback is purely horizontal, reduced to -1 or 1 along
                                        // x by which side of the launcher (or, with none, of the
                                        // launch point) the creature is on.
                                        Vector2 launchPoint = this.ProjectileLauncher != null ? this.ProjectileLauncher.Position : this.StartingPositionWithoutHeightAdjustment;
                                        // Example: a creature at (3, 5) and a launch point at (5,
                                        // 1) give (-0.45, 0.89), which the lines below turn into
                                        // (-1, 0).
                                        Vector2 directionToFalloff = (damagedCreatures[i].Position - launchPoint).normalized;

                                        directionToFalloff.y = 0;
                                        if (directionToFalloff.x < 0)
                                        {
                                            directionToFalloff.x = -1;
                                        }
                                        else
                                        {
                                            directionToFalloff.x = 1;
                                        }

                                        damagedCreatures[i].FaceDirectionBasedOnPoint(launchPoint);
                                        damagedCreatures[i].FlyFall(this.ProjectileLauncher, 1f, directionToFalloff, 5, 2, 0);
                                    }
                                }
                                else
                                {
                                    // Without the fall option, every damaged creature is hurt,
                                    // with no death check.
                                    damagedCreatures[i].Hurt(this.ProjectileLauncher, true);
                                }

                                ArenaAudioManager.Instance.PlaySwordHitFlesh();

                                // Stops after the first damaging hit.
                                if(this.HitFirstEnemyOnly)
                                {
                                    IsFallingDownVertical = true;
                                    IsLaunched = false;
                                }
                            }
                        }
                    }
                }

                // Running out of height ends the flight without the fast vertical drop, leaving
                // the renderer at the local height it reached while falling in step with
                // HeightAmount.
                if(this.HeightAmount <= 0)
                {
                    this.IsLaunched = false;
                }
            }
            else if(this.IsFallingDownVertical)
            {
                Vector3 newPosition = this.Renderer.transform.localPosition;
                // Drops ten times faster than in flight; for example, HeightLossSpeed 1 moves the
                // renderer 10 units per second.
                newPosition.y -= this.HeightLossSpeed * Time.deltaTime * 10;
                // Clamps the renderer at ground level and ends the drop; the spin resets there
                // only when ResetRotationWhenReachesGround is set.
                if(newPosition.y < 0)
                {
                    IsFallingDownVertical = false;
                    newPosition.y = 0;

                    if(this.ResetRotationWhenReachesGround)
                    {
                        this.Renderer.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    }
                }

                this.Renderer.transform.localPosition = newPosition;
            }
        }

        /// <summary>
        /// Collects hostile creatures in child order under the zone's creature root. A creature is
        /// included when its vertical band holds the projectile's y and its horizontal hitbox
        /// overlaps the spear segment. That order decides which creature a HitFirstEnemyOnly throw
        /// strikes.
        /// </summary>
        private List<Creature> DetectCollisionWithEnemies()
        {
            if (ZoneManager.Instance == null)
            {
                return null;
            }

            List<Creature> damageCreatures = new List<Creature>();

            Transform container = ZoneManager.Instance.CreaturesRoot.transform;

            for (int i = 0; i < container.childCount; i++)
            {
                Creature creature = container.transform.GetChild(i).GetComponent<Creature>();

                // Dead, inactive or roll-dodging creatures cannot be hit, nor the launcher itself.
                if (creature == null || creature == this.ProjectileLauncher ||
                    creature.gameObject.activeInHierarchy == false ||
                    creature.State == StateId.Dead || 
                    creature.IsInModifiedState(ModifiedStateId.RollDodge))
                {
                    continue;
                }

                // With no launcher, every remaining creature counts as hostile; otherwise the
                // creature must be enemy to all or belong to a faction that is an enemy of the
                // launcher's.
                if (this.ProjectileLauncher == null || creature.IsInModifiedState(ModifiedStateId.IsEnemyToAll) || 
                    GameDataManager.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(ProjectileLauncher.CreatureDataRef.FactionReference, 
                    creature.CreatureDataRef.FactionReference) == true)
                {
                    // The horizontal extent comes from one hitbox and the vertical band from
                    // another, each centred on the creature's ground position.
                    float creatureXBounds1 = creature.Position.x - (creature.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2);
                    float creatureXBounds2 = creature.Position.x + (creature.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2);

                    float creatureYBounds1 = creature.Position.y - (creature.CreatureDataRef.HitboxForVertical.size.y / 2);
                    float creatureYBounds2 = creature.Position.y + (creature.CreatureDataRef.HitboxForVertical.size.y / 2);

                    // The bounds are strict, so a projectile exactly on a band edge misses.
                    if (this.Position.y < creatureYBounds2 && this.Position.y > creatureYBounds1)
                    {
                        float spearXBounds2 = this.Position.x + (SpearLength / 2);
                        float spearXBounds1 = this.Position.x - (SpearLength / 2);

                        // Touching edges still count as overlap. Example: a creature at x 10 with
                        // hitbox width 2 spans 9 to 11. A spear at x 7.5 with length 3 spans 6 to
                        // 9. Since 9 < 9 is false, it hits.
                        if (spearXBounds2 < creatureXBounds1 || spearXBounds1 > creatureXBounds2)
                        {
                            continue;
                        }
                        else
                        {
                            damageCreatures.Add(creature);
                        }
                    }
                }
            }

            return damageCreatures;
        }
    }
}
