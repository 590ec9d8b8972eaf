using System;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server.Scripts;

namespace AlsaRa.Server
{
    /// <summary>
    /// A living thing of the arena: it moves, faces left or right, attacks what is in front of it,
    /// takes damage, is hurt, stunned, pushed and knocked down, dies, and casts the abilities it has
    /// memorized. Scripts follow it through the events it raises.
    /// </summary>
    [Serializable]
    public class Creature : WorldServerObject
    {
        /// <summary>
        /// The main states that callers name through Creature; they are the values of the global
        /// StateId.
        /// </summary>
        public static class StateId
        {
            public const global::StateId Stopped = global::StateId.Stopped;
        }

        /// <summary>
        /// The modified states that callers name through Creature; they are the values of the
        /// global ModifiedStateId.
        /// </summary>
        public static class ModifiedStateId
        {
            public const global::ModifiedStateId IsRunning = global::ModifiedStateId.IsRunning;
            public const global::ModifiedStateId Invisible = global::ModifiedStateId.Invisible;
            public const global::ModifiedStateId Invulnerable = global::ModifiedStateId.Invulnerable;
            public const global::ModifiedStateId CannotBeHurt = global::ModifiedStateId.CannotBeHurt;
            public const global::ModifiedStateId CannotBeStuned = global::ModifiedStateId.CannotBeStuned;
        }

        /// <summary>
        /// A basic attack strikes when this share of its animation has played.
        /// </summary>
        public const float AttackHitPointOfAnimation = 0.5f;
        public const float CriticalStrikeDamageMultiplier = 2f;

        /// <summary>
        /// How long an action lasts when the creature's data has no animation for it.
        /// </summary>
        public const float DefaultAnimationLength = 0.5f;

        public CreatureAttributes Attributes = new CreatureAttributes();
        public CreatureForwardDirectionId ForwardDirection = CreatureForwardDirectionId.Right;

        [NonSerialized]
        public CreatureData CreatureDataRef;
        [NonSerialized]
        public GladiatorDataStruct MyActiveGladiatorData;
        [NonSerialized]
        public List<GameObject> MyPets = new List<GameObject>();
        [NonSerialized]
        public List<MemorizedAbility> MemorizedAbilities = new List<MemorizedAbility>();

        [NonSerialized]
        public List<MovementBonusModifierData> ExtraMovementBonus = new List<MovementBonusModifierData>();
        /// <summary>
        /// While any is listed, the speed is at least the largest of them.
        /// </summary>
        [NonSerialized]
        public List<MovementBonusModifierData> MinMovementSpeedRequiredClamps = new List<MovementBonusModifierData>();
        /// <summary>
        /// While any is listed, the speed is at most the smallest of them.
        /// </summary>
        [NonSerialized]
        public List<MovementBonusModifierData> MaxMovementSpeedRequiredClamps = new List<MovementBonusModifierData>();
        [NonSerialized]
        public MovementController MovementController = new MovementController();
        [NonSerialized]
        public DirectionMovement DirectionMovement = new DirectionMovement();

        /// <summary>
        /// Effects left in the arena by this creature's death.
        /// </summary>
        [NonSerialized]
        public GameObject ShieldWeaponDropFx;
        [NonSerialized]
        public GameObject BloodDropFxForever;

        [NonSerialized]
        public bool FlyFallHasLanded;
        [NonSerialized]
        public bool UsedUltimate;

        /// <summary>
        /// The hero's score for the match before stars, favour and health are counted.
        /// </summary>
        [NonSerialized]
        public int ScoreBonus;

        /// <summary>
        /// The ability object of the last cast and the slot it was cast from.
        /// </summary>
        [NonSerialized]
        public Ability LastAbilityCasted;
        [NonSerialized]
        public MemorizedAbility SpellToCast_MemorySlot;

        public global::StateId State { get; private set; }
        public CreatureSubStateId SubState { get; private set; }

        /// <summary>
        /// A state added twice stays until it is removed twice.
        /// </summary>
        private List<global::ModifiedStateId> ModifiedStates = new List<global::ModifiedStateId>();

        private float StateTimer;
        private float StateLength;

        private bool AttackIsPrimary;
        private string AttackSpecialId;
        private bool AttackHitDone;

        private float FlyFallStunAfterGetUp;
        private bool KilledByCriticalStrike;

        private Vector2 PushDirectionVector;
        private float PushSpeed;
        private float PushDistanceLeft;

        protected override void Awake()
        {
            base.Awake();
            CreatureDataRef = GetComponent<CreatureData>();
        }

        #region States

        public void AddModifiedState(global::ModifiedStateId state)
        {
            ModifiedStates.Add(state);
        }

        /// <summary>
        /// Removes one of the additions; removing a state the creature is not in does nothing.
        /// </summary>
        public void RemoveModifiedState(global::ModifiedStateId state)
        {
            ModifiedStates.Remove(state);
        }

        public bool IsInModifiedState(global::ModifiedStateId state)
        {
            return ModifiedStates.Contains(state);
        }

        public bool IsInMovingState()
        {
            return State == global::StateId.Move || State == global::StateId.DirectionalMove;
        }

        /// <summary>
        /// Every change is told through StateJustChanged, a change to the same state too.
        /// </summary>
        protected void ChangeState(global::StateId newState, float length = 0f)
        {
            State = newState;
            SubState = CreatureSubStateId.None;
            StateTimer = 0f;
            StateLength = length;
            RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData() { NewState = newState });
        }

        /// <summary>
        /// Not dead, and not hurt, stunned or knocked down.
        /// </summary>
        private bool IsFreeToAct()
        {
            return State != global::StateId.Dead && State != global::StateId.Hurt && State != global::StateId.Stunned && State != global::StateId.FlyFall;
        }

        private float AnimationLength(string animationName)
        {
            CreatureData.AnimationData data = CreatureDataRef.GetAnimationData(animationName);
            return data != null ? data.LengthInSeconds : DefaultAnimationLength;
        }

        private CreatureAnimationClientObject Animations
        {
            get { return GetComponent<CreatureAnimationClientObject>(); }
        }

        /// <summary>
        /// The player's own hero.
        /// </summary>
        public bool IsPlayerHero()
        {
            Avatar avatar = this as Avatar;
            return avatar != null && avatar.PlayerRef != null;
        }

        /// <summary>
        /// Crowd favour for something the player's hero did or suffered: the arena's crowd takes
        /// it, and the favour won adds to the hero's score bonus.
        /// </summary>
        public void AwardCrowdFavorIfIAmHero(CrowdPleasureId id, int bonusFavor)
        {
            if (!IsPlayerHero())
            {
                return;
            }
            ScoreBonus += Mathf.Max(0, ArenaCrowndManager.GetCrowndFavorForEffect(id) + bonusFavor);
            if (ArenaCrowndManager.Instance != null)
            {
                ArenaCrowndManager.Instance.ModifyCrowdPleasure(id, bonusFavor);
            }
        }

        #endregion

        #region Movement and facing

        public void FaceDirection(CreatureForwardDirectionId direction)
        {
            ForwardDirection = direction;
            GetComponent<CreatureClientObject>().FaceDirection(direction);
        }

        /// <summary>
        /// Turns toward the point; a point straight above or below keeps the facing.
        /// </summary>
        public void FaceDirectionBasedOnPoint(Vector2 point)
        {
            if (point.x < Position.x)
            {
                FaceDirection(CreatureForwardDirectionId.Left);
            }
            else if (point.x > Position.x)
            {
                FaceDirection(CreatureForwardDirectionId.Right);
            }
        }

        /// <summary>
        /// The movement speed with every bonus added, then held within the clamps.
        /// </summary>
        private float CurrentMovementSpeed
        {
            get
            {
                float speed = Attributes.MovementSpeed;
                foreach (MovementBonusModifierData bonus in ExtraMovementBonus)
                {
                    speed += bonus.Amount;
                }
                foreach (MovementBonusModifierData clamp in MinMovementSpeedRequiredClamps)
                {
                    speed = Mathf.Max(speed, clamp.Amount);
                }
                foreach (MovementBonusModifierData clamp in MaxMovementSpeedRequiredClamps)
                {
                    speed = Mathf.Min(speed, clamp.Amount);
                }
                return speed;
            }
        }

        /// <summary>
        /// Walks to the target, along the path's points first when a path finder gave some.
        /// Ignored while the creature is busy or its movement is disabled.
        /// </summary>
        public void Move(Vector2 target, List<Vector3> path = null)
        {
            if (!IsFreeToAct() || State == global::StateId.Attack || State == global::StateId.UseAbility || IsInModifiedState(global::ModifiedStateId.DisabledMovement))
            {
                return;
            }
            DirectionMovement.StopMoving();
            MovementController.MoveTo(target, path);
            ChangeState(global::StateId.Move);
            Animations.Walk(IsInModifiedState(global::ModifiedStateId.IsRunning));
        }

        /// <summary>
        /// Stops moving and stands. Without interruptActions a creature that is attacking, hurt,
        /// stunned or knocked down carries on; the dead stay dead.
        /// </summary>
        public void Stop(bool interruptActions = true)
        {
            if (State == global::StateId.Dead || (!interruptActions && (!IsFreeToAct() || State == global::StateId.Attack)))
            {
                return;
            }
            if (State == global::StateId.UseAbility && SubState == CreatureSubStateId.Channeling && LastAbilityCasted)
            {
                LastAbilityCasted.StopChannelingAsSoonAsYouCan();
            }
            MovementController.StopMoving();
            DirectionMovement.StopMoving();
            ChangeState(global::StateId.Stopped);
            Animations.Stand();
        }

        /// <summary>
        /// Slides the creature along the direction for the distance at the speed, whatever it is
        /// doing. A stun pushback also stuns it for stunTime.
        /// </summary>
        public void PushDirection(Vector2 direction, float speed, float distance, PushbackType type, float stunTime = 0f)
        {
            if (State == global::StateId.Dead || IsInModifiedState(global::ModifiedStateId.ImmuneToPushDirection))
            {
                return;
            }
            if (type == PushbackType.StunPushback)
            {
                Stun(stunTime);
            }
            PushDirectionVector = direction.normalized;
            PushSpeed = speed;
            PushDistanceLeft = distance;
        }

        private void UpdateMovement(float deltaTime)
        {
            if (PushDistanceLeft > 0f)
            {
                float step = Mathf.Min(PushSpeed * deltaTime, PushDistanceLeft);
                Position += PushDirectionVector * step;
                PushDistanceLeft -= step;
            }
            if (DirectionMovement.IsMoving)
            {
                Position = ZoneManager.Instance.ClampToArenaBounds(Position + DirectionMovement.Direction * CurrentMovementSpeed * deltaTime);
            }
            else if (MovementController.IsMoving)
            {
                FaceDirectionBasedOnPoint(MovementController.NextPoint);
                Position = MovementController.Advance(Position, CurrentMovementSpeed * deltaTime);
                if (!MovementController.IsMoving && State == global::StateId.Move)
                {
                    Stop();
                }
            }
        }

        #endregion

        #region Frame

        protected override void OnTick()
        {
            float deltaTime = Time.deltaTime;
            StateTimer += deltaTime;
            Attributes.Energy = Mathf.Min(Attributes.MaxEnergy, Attributes.Energy + Attributes.EnergyRegenerationPerSecond * deltaTime);
            foreach (MemorizedAbility slot in MemorizedAbilities)
            {
                slot.CooldownTimer = Mathf.Max(0f, slot.CooldownTimer - deltaTime);
            }
            UpdateMovement(deltaTime);

            switch (State)
            {
                case global::StateId.Attack:
                    if (!AttackHitDone && StateTimer >= StateLength * AttackHitPointOfAnimation)
                    {
                        AttackHitDone = true;
                        PerformBasicAttack();
                    }
                    if (State == global::StateId.Attack && StateTimer >= StateLength)
                    {
                        Stop();
                    }
                    break;
                case global::StateId.Hurt:
                case global::StateId.Stunned:
                    if (StateTimer >= StateLength)
                    {
                        Stop();
                    }
                    break;
                case global::StateId.FlyFall:
                    if (!FlyFallHasLanded && PushDistanceLeft <= 0f)
                    {
                        FlyFallHasLanded = true;
                        StateTimer = 0f;
                    }
                    else if (FlyFallHasLanded && StateTimer >= StateLength)
                    {
                        Stun(FlyFallStunAfterGetUp);
                        if (State == global::StateId.FlyFall)
                        {
                            Stop();
                        }
                    }
                    break;
                case global::StateId.UseAbility:
                    // A cast ends when its ability object is gone, or, unless it channels, when
                    // its cast animation has played.
                    if (!LastAbilityCasted || (SubState != CreatureSubStateId.Channeling && StateTimer >= StateLength))
                    {
                        Stop();
                    }
                    break;
            }
        }

        #endregion

        #region Combat

        /// <summary>
        /// Whether this creature may take the other as its target: alive, not itself, neither
        /// invisible nor protected from attacks.
        /// </summary>
        public bool CanAttack(Creature target)
        {
            return target != null && target != this && target.State != global::StateId.Dead
                && !target.IsInModifiedState(global::ModifiedStateId.CannotBeAttacked)
                && !target.IsInModifiedState(global::ModifiedStateId.Invisible);
        }

        /// <summary>
        /// Swings the weapon forward: the hit lands halfway through the attack animation on every
        /// enemy in reach in front. A primary attack is the player's or AI's own; specialAttackId
        /// tells the damage events which script's attack it is.
        /// </summary>
        public void AttackForward(bool isPrimaryAttack, string specialAttackId, CreatureForwardDirectionId? newDirection, string useSpecificAttackAnimation)
        {
            if (!IsFreeToAct() || State == global::StateId.Attack)
            {
                return;
            }
            if (State == global::StateId.UseAbility && SubState == CreatureSubStateId.Channeling)
            {
                if (!LastAbilityCasted || !LastAbilityCasted.CanLeaveChannelingModeToAttack())
                {
                    return;
                }
                LastAbilityCasted.StopChannelingAsSoonAsYouCan();
            }
            if (newDirection != null)
            {
                FaceDirection(newDirection.Value);
            }
            string animationName = useSpecificAttackAnimation;
            if (string.IsNullOrEmpty(animationName))
            {
                string[] weaponAnimations = Attributes.WeaponAttackAnimations;
                animationName = weaponAnimations != null && weaponAnimations.Length > 0 ? weaponAnimations[UnityEngine.Random.Range(0, weaponAnimations.Length)] : "attack";
            }
            MovementController.StopMoving();
            DirectionMovement.StopMoving();
            AttackIsPrimary = isPrimaryAttack;
            AttackSpecialId = specialAttackId;
            AttackHitDone = false;
            ChangeState(global::StateId.Attack, AnimationLength(animationName));
            Animations.PlayAnimation(animationName);
        }

        /// <summary>
        /// The hostile, visible, living creatures in reach in front of this one.
        /// </summary>
        private List<Creature> FindDefendersInReach()
        {
            List<Creature> defenders = new List<Creature>();
            Transform creaturesRoot = ZoneManager.Instance.CreaturesRoot.transform;
            for (int i = 0; i < creaturesRoot.childCount; i++)
            {
                Creature creature = creaturesRoot.GetChild(i).GetComponent<Creature>();
                if (creature != null && creature != this && creature.gameObject.activeInHierarchy && creature.State != global::StateId.Dead
                    && !creature.IsInModifiedState(global::ModifiedStateId.Invisible)
                    && (creature.IsInModifiedState(global::ModifiedStateId.IsEnemyToAll) || GameDataManager.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(CreatureDataRef.FactionReference, creature.CreatureDataRef.FactionReference))
                    && BaseScript.IsCreatureInHitRange(this, creature, Attributes.HorizontalRange, Attributes.VerticalRange, true))
                {
                    defenders.Add(creature);
                }
            }
            return defenders;
        }

        /// <summary>
        /// True when the other creature stands on the side this one faces (or at the same x).
        /// </summary>
        private bool IsFacing(Creature other)
        {
            return ForwardDirection == CreatureForwardDirectionId.Right ? other.Position.x >= Position.x : other.Position.x <= Position.x;
        }

        /// <summary>
        /// The strike of a basic attack. Scripts change it through the events, in this order:
        /// OnBeforePerformBasicAttack, then for each defender OnBeforeReceiveBasicAttackFromEnemy,
        /// OnBeforeIApplyDamageSourceToEnemy and the damage events, OnAfterReceiveBasicAttackFromEnemy,
        /// and at the end OnAfterPerformBasicAttack once. The damage is rolled between the minimum
        /// and maximum, raised by the percent bonus and doubled by a critical strike. A defender
        /// who dodged takes nothing; one who blocks facing the attacker loses only what the shield
        /// lets through, unless the attack pierces blocks.
        /// </summary>
        private void PerformBasicAttack()
        {
            PerformBasicAttackEventData data = new PerformBasicAttackEventData()
            {
                AttackerRef = this,
                IsPrimaryAttack = AttackIsPrimary,
                SpecialAttackId = AttackSpecialId
            };
            RaiseEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, data);

            float roll = UnityEngine.Random.Range(Attributes.MinDamage, Attributes.MaxDamage);
            data.Damage = roll + Helper.Percent(roll, Attributes.TotalBonusPercentDamage);
            if (data.DamageModifiers.Contains(DamageSourceModifierId.CriticalStrike))
            {
                data.Damage *= CriticalStrikeDamageMultiplier;
            }
            data.DefenderRef = FindDefendersInReach();
            data.AttackerMissedCompletely = data.DefenderRef.Count == 0;

            int kills = 0;
            foreach (Creature defender in data.DefenderRef)
            {
                defender.RaiseEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, data);
                if (defender.IsInModifiedState(global::ModifiedStateId.Blocking) && defender.IsFacing(this) && data.GetBlockData(defender) == null)
                {
                    data.CreaturesWhoBlockedAttack.Add(new PerformBasicAttackEventData.BlockData() { CreatureRef = defender, PercentDamageBlocked = defender.Attributes.GetRandomBlockChance() });
                }

                DamageSourceEventArgs damage = new DamageSourceEventArgs(data.Damage)
                {
                    Attacker = this,
                    Defender = defender,
                    AttackDamageType = DamageType.Physical,
                    IsBasicAttack = true,
                    AttackSpecialId = AttackSpecialId,
                    DamageModifiers = new List<DamageSourceModifierId>(data.DamageModifiers),
                    EvasionDodge = data.CreaturesWhoDodgedAttack.Contains(defender),
                    Blocked = data.HasCreatureBlockedSuccesfully(defender)
                };
                damage.SkipDamage = damage.EvasionDodge;
                if (damage.Blocked)
                {
                    damage.DamageReductionPercent = data.GetBlockData(defender).PercentDamageBlocked;
                }
                RaiseEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, damage);
                defender.ReceiveDamageSource(damage);

                if (damage.WasKilledByThisAttack)
                {
                    kills++;
                }
                if (damage.Blocked)
                {
                    ArenaAudioManager.Instance.PlaySwordHitShield(defender.Attributes.ShieldMaterial);
                    defender.AwardCrowdFavorIfIAmHero(CrowdPleasureId.BlockAttack, 0);
                }
                else if (!damage.EvasionDodge)
                {
                    data.IsSuccesfullHit = true;
                    ArenaAudioManager.Instance.PlaySwordHitFlesh();
                    AwardCrowdFavorIfIAmHero(CrowdPleasureId.Hit, 0);
                    defender.Hurt(this, true);
                    defender.PlayMyHurtVocals();
                }
                defender.RaiseEvent(GameServerObjectEventId.OnAfterReceiveBasicAttackFromEnemy, data);
            }

            if (kills >= 3)
            {
                AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroTripleKillAndAbove, 0);
            }
            else if (kills == 2)
            {
                AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroDoubleKill, 0);
            }
            RaiseEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, data);
        }

        /// <summary>
        /// Damage from a weapon, trap, projectile or spell. The attacker, when there is one, may
        /// change it through OnBeforeIApplyDamageSourceToEnemy.
        /// </summary>
        public void ReceiveDamageSource(float damage, Creature attacker, DamageType damageType, bool isBasicAttack = false)
        {
            DamageSourceEventArgs args = new DamageSourceEventArgs(damage) { Attacker = attacker, Defender = this, AttackDamageType = damageType, IsBasicAttack = isBasicAttack };
            if (attacker != null)
            {
                attacker.RaiseEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, args);
            }
            ReceiveDamageSource(args);
        }

        /// <summary>
        /// Takes the damage's FinalDamageToApply off the health, unless the damage is skipped, the
        /// creature is invulnerable, or it is magically immune to damage that is not physical.
        /// Health that reaches 0 kills; OnAfterReceiveDamageSource comes last, after any death.
        /// </summary>
        public void ReceiveDamageSource(DamageSourceEventArgs args)
        {
            if (State == global::StateId.Dead)
            {
                return;
            }
            if (IsInModifiedState(global::ModifiedStateId.Invulnerable))
            {
                args.SkipDamage = true;
            }
            if (args.AttackDamageType != DamageType.Physical && IsInModifiedState(global::ModifiedStateId.MagicalImmunity))
            {
                args.DamageIsBlockedByMagicalPowers = true;
            }
            if (!args.SkipDamage && !args.DamageIsBlockedByMagicalPowers)
            {
                SetHealth(Attributes.Health - args.FinalDamageToApply);
                if (Attributes.Health <= 0f)
                {
                    args.WasKilledByThisAttack = true;
                    KilledByCriticalStrike = args.DamageModifiers.Contains(DamageSourceModifierId.CriticalStrike);
                    Die(args.Attacker, DeathType.Killed);
                }
            }
            RaiseEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, args);
        }

        /// <summary>
        /// Health goes up by the amount, to the maximum at most; the dead are not healed.
        /// </summary>
        public void Heal(float amount, Creature healer)
        {
            if (State != global::StateId.Dead)
            {
                SetHealth(Attributes.Health + amount);
            }
        }

        private void SetHealth(float health)
        {
            Attributes.Health = Mathf.Clamp(health, 0f, Attributes.MaxHealth);
            RaiseEvent(GameServerObjectEventId.OnHealthModified, new HealthModifiedEventData() { NewHealth = Attributes.Health, NewMaxHealth = Attributes.MaxHealth });
        }

        /// <summary>
        /// Flinches for the length of the hurt animation, stopping what it was doing; with
        /// faceAttacker it turns toward the attacker. Creatures that cannot be hurt, are stunned or
        /// knocked down are left alone.
        /// </summary>
        public void Hurt(Creature attacker, bool faceAttacker)
        {
            if (State == global::StateId.Dead || State == global::StateId.Stunned || State == global::StateId.FlyFall || IsInModifiedState(global::ModifiedStateId.CannotBeHurt))
            {
                return;
            }
            if (faceAttacker && attacker != null)
            {
                FaceDirectionBasedOnPoint(attacker.Position);
            }
            MovementController.StopMoving();
            DirectionMovement.StopMoving();
            ChangeState(global::StateId.Hurt, AnimationLength("hurt"));
            Animations.PlayAnimation("hurt");
            AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroHurt, 0);
        }

        public void PlayMyHurtVocals()
        {
            ArenaAudioManager.Instance.PlayHurtVocals(CreatureDataRef.AttackAudioTypeSound);
        }

        /// <summary>
        /// Stands dazed for the seconds given, unless it cannot be stunned.
        /// </summary>
        public void Stun(float seconds)
        {
            if (State == global::StateId.Dead || seconds <= 0f || IsInModifiedState(global::ModifiedStateId.CannotBeStuned))
            {
                return;
            }
            MovementController.StopMoving();
            DirectionMovement.StopMoving();
            ChangeState(global::StateId.Stunned, seconds);
            Animations.PlayAnimation("stunned", true);
        }

        /// <summary>
        /// Knocked off its feet: it flies along the direction for the distance at the speed,
        /// lies on the ground for timeToStayOnGround once landed, then gets up, stunned for
        /// timeToStunAfterGetUp when that is above 0.
        /// </summary>
        public void FlyFall(Creature attacker, float timeToStayOnGround, Vector2 direction, float speed, float pushbackDistance, float timeToStunAfterGetUp)
        {
            if (State == global::StateId.Dead || IsInModifiedState(global::ModifiedStateId.CannotFlyfall))
            {
                return;
            }
            MovementController.StopMoving();
            DirectionMovement.StopMoving();
            ChangeState(global::StateId.FlyFall, timeToStayOnGround);
            FlyFallHasLanded = false;
            FlyFallStunAfterGetUp = timeToStunAfterGetUp;
            PushDirectionVector = direction.normalized;
            PushSpeed = speed;
            PushDistanceLeft = pushbackDistance;
            Animations.PlayAnimation("flyfall");
            AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroFallDown, 0);
        }

        /// <summary>
        /// Dies: OnBeforeDeath, the Dead state, then OnAfterDeath on itself and as a world event. A
        /// gladiator killed drops shield and weapon, and its helmet, or its head when the blow was
        /// a critical strike.
        /// </summary>
        public void Die(Creature killer, DeathType deathType)
        {
            if (State == global::StateId.Dead)
            {
                return;
            }
            DeathEventData data = new DeathEventData(killer, this);
            RaiseEvent(GameServerObjectEventId.OnBeforeDeath, data);
            MovementController.StopMoving();
            DirectionMovement.StopMoving();
            Attributes.Health = 0f;
            ChangeState(global::StateId.Dead);
            Animations.PlayAnimation(deathType == DeathType.Surrender ? "surrender" : "death");

            if (deathType == DeathType.Killed)
            {
                BloodDropFxForever = BaseScript.PlayVisualEffect("BloodDropForever", this);
                if (CreatureDataRef.AttackAudioTypeSound == AttackAudioType.Gladiator)
                {
                    BaseScript.PlayDropShieldAndWeapon(this, ForwardDirection);
                    if (KilledByCriticalStrike)
                    {
                        BaseScript.PlayHeadRoll(this, ForwardDirection);
                    }
                    else
                    {
                        BaseScript.PlayDropHelmet(this, ForwardDirection);
                    }
                }
                if (killer != null)
                {
                    killer.AwardCrowdFavorIfIAmHero(IsFacing(killer) ? CrowdPleasureId.Kill : CrowdPleasureId.BackstabKill, 0);
                    if (KilledByCriticalStrike)
                    {
                        killer.AwardCrowdFavorIfIAmHero(CrowdPleasureId.Decapitation, 0);
                    }
                }
            }

            RaiseEvent(GameServerObjectEventId.OnAfterDeath, data);
            ZoneManager.Instance.RaiseWorldEvent(this, GameServerObjectEventId.OnAfterDeath, data);
        }

        #endregion

        #region Abilities

        /// <summary>
        /// Learns the ability in the first free slot, adding a slot when all are taken.
        /// </summary>
        public void CreateAbilityOnFirstAvailableMemorySlot(AbilityData data, int level = 0)
        {
            MemorizedAbility slot = MemorizedAbilities.Find(m => m.DataRef == null);
            if (slot == null)
            {
                slot = new MemorizedAbility();
                MemorizedAbilities.Add(slot);
            }
            CreateAbilityOnSpecificSlot(data, data.Charges, slot, level);
        }

        /// <summary>
        /// Learns the ability in the slot with its charges and level. A passive ability gets its
        /// object now, which enables it on this creature when it starts.
        /// </summary>
        public void CreateAbilityOnSpecificSlot(AbilityData data, int charges, MemorizedAbility slot, int level)
        {
            slot.DataRef = data;
            slot.Charges = charges;
            slot.SkillLevel = level;
            slot.CooldownTimer = 0f;
            if (data.CastMethod == SuperAbilityCastMethodId.Passive)
            {
                slot.PassiveAbilityRef = CreateAbilityObject(data, level);
            }
        }

        private Ability CreateAbilityObject(AbilityData data, int level)
        {
            GameObject instance = Instantiate(data.gameObject);
            ZoneManager.Instance.InsertToZone(instance);
            Ability ability = instance.GetComponent<Ability>();
            ability.CreatureOwnerRef = this;
            ability.Level = level;
            return ability;
        }

        public void UseAbility(int slotIndex, ServerAbilityCastTargetData targets)
        {
            if (slotIndex >= 0 && slotIndex < MemorizedAbilities.Count)
            {
                CastAbility(MemorizedAbilities[slotIndex], targets);
            }
        }

        /// <summary>
        /// Casts the slot's ability when it is active, ready, paid for and allowed: a fresh
        /// ability object is made with this creature as owner and the slot's level. Listeners get
        /// CreatureIsAboutToUseAbility, then OnUseAbility on the creature and on the ability,
        /// carrying the modified states as they were before the cast. A cast that is not instant
        /// puts the creature in UseAbility (channeling when the ability channels). The charges
        /// left of the gladiator's store item are kept in its gladiator data.
        /// </summary>
        protected bool CastAbility(MemorizedAbility slot, ServerAbilityCastTargetData targets)
        {
            AbilityData data = slot.DataRef;
            if (data == null || data.CastMethod == SuperAbilityCastMethodId.Passive || State == global::StateId.Dead || State == global::StateId.FlyFall || State == global::StateId.Attack
                || (State == global::StateId.Stunned && !data.IgnoreStunState) || (State == global::StateId.Hurt && !data.IgnoreHurtState)
                || (State == global::StateId.UseAbility && !data.IsInstant)
                || slot.CooldownTimer > 0f || (data.UsesCharges && slot.Charges <= 0) || !data.CanBeCastedAtAll(this))
            {
                return false;
            }
            if (Attributes.Energy < data.EnergySlotCost)
            {
                AwardCrowdFavorIfIAmHero(CrowdPleasureId.Exhausted, 0);
                return false;
            }

            UseAbilityEventData args = new UseAbilityEventData()
            {
                CasterRef = this,
                Targets = targets,
                CastState = new List<global::ModifiedStateId>(ModifiedStates)
            };
            args.AbilityRef = CreateAbilityObject(data, slot.SkillLevel);
            RaiseEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, args);

            Attributes.Energy -= data.EnergySlotCost;
            slot.CooldownTimer = data.Cooldown;
            if (data.UsesCharges)
            {
                slot.Charges--;
                if (MyActiveGladiatorData != null && MyActiveGladiatorData.GeneralStoreItem == data.UniqueAssetId)
                {
                    MyActiveGladiatorData.GeneralStoreItemCharges = slot.Charges;
                }
            }
            LastAbilityCasted = args.AbilityRef;
            SpellToCast_MemorySlot = slot;

            if (!data.IsInstant)
            {
                string animationName = string.IsNullOrEmpty(data.UseSpecificAnimation) ? "skill" : data.UseSpecificAnimation;
                MovementController.StopMoving();
                DirectionMovement.StopMoving();
                ChangeState(global::StateId.UseAbility, AnimationLength(animationName) / data.CastAnimationSpeed);
                SubState = data.IsChanneling ? CreatureSubStateId.Channeling : CreatureSubStateId.None;
                Animations.PlayAnimation(animationName, false, data.CastAnimationSpeed);
            }
            else if (data.StopMovementForInstantSpells)
            {
                Stop();
            }
            AudioManager.Instance.PlaySfx(data.UseRandomAudioClipOnUse);

            RaiseEvent(GameServerObjectEventId.OnUseAbility, args);
            args.AbilityRef.RaiseEvent(GameServerObjectEventId.OnUseAbility, args);
            return true;
        }

        /// <summary>
        /// Sets the attributes for a fighter made from data: the given attributes plus the armour's
        /// health and each piece of equipment's bonuses; a weapon sets the damage range, reach and
        /// attack animations, a shield the block percentages. Health is then full.
        /// </summary>
        public void AdjustAttributesFromData(CreatureAttributes attributes, HeroGladiatorWeaponArmorSkin armor, GladiatorDataStruct gladiatorData, List<EquipableItem> equipment)
        {
            Attributes = attributes;
            if (armor != null)
            {
                Attributes.MaxHealth += armor.Health;
            }
            float bonusDamage = 0f;
            foreach (EquipableItem item in equipment)
            {
                EquipmentItemData itemData = item.GetComponent<EquipmentItemData>();
                Attributes.EquipmentClasses.Add(itemData.Class);
                Attributes.MaxHealth += itemData.BonusHealth;
                Attributes.MovementSpeed += itemData.BonusMovement;
                bonusDamage += itemData.BonusDamage;
                if (itemData.ShieldDamageBlockPercentageMax > 0f)
                {
                    Attributes.ShieldDamageBlockPercentageMin = itemData.ShieldDamageBlockPercentageMin;
                    Attributes.ShieldDamageBlockPercentageMax = itemData.ShieldDamageBlockPercentageMax;
                }
                WeaponItemData weapon = itemData as WeaponItemData;
                if (weapon != null)
                {
                    Attributes.MinDamage = weapon.MinDamage;
                    Attributes.MaxDamage = weapon.MaxDamage;
                    Attributes.HorizontalRange = weapon.HorizontalRange;
                    Attributes.WeaponAttackAnimations = weapon.WeaponAttackAnimations;
                }
            }
            Attributes.MinDamage += bonusDamage;
            Attributes.MaxDamage += bonusDamage;
            Attributes.Health = Attributes.MaxHealth;
        }

        #endregion
    }
}
