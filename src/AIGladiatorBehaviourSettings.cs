/*
 * Serializable set of tuning values for an AI gladiator: how it attacks, reacts to close enemies,
 * taunts, blocks, flees and picks positions to move to. It holds data only. PetAI in this document
 * reads the taunt sounds, the strike count, the flank preference and the run range from it.
 * Several values come in min/max pairs, and their defaults set the starting ranges.
 */
using System;
using System.Collections.Generic;
using AlsaRa.Server;
using UnityEngine;

[Serializable]
public class AIGladiatorBehaviourSettings
{
    public enum AttackMethodId
    {
        WeaponAttack,
        Bash,
        SprintStrike,
        UseAbilityThenWeaponAttack,
        AttackAbilityThatBehavesSimilarToAttack
    }

    public enum ActionToPerformWhenEnemyTooCloseId
    {
        Nothing,
        Attack,
        RunAway,
        UseAbility
    }

    public enum MoveToStategicPositionId
    {
        AnywhereOnTheMap,
        NearToWhereIAmStandingNow,
        NearAnEnemy
    }

    /// <summary>
    /// Runtime-only target reference; NonSerialized keeps it out of the saved settings and out of
    /// the Inspector.
    /// </summary>
    [NonSerialized]
    public Creature ActiveTargetEnemy;

    public ActionToPerformWhenEnemyTooCloseId EnemyTooCloseAction;

    public AbilityData EnemyTooCloseAbilityToUse;

    public float DistanceConsideredTooCloseVerticallyRequired = float.MaxValue;

    public float DistanceConsideredTooClose;

    public AbilityData AbilityToUseWhenIdle;

    public float AbilityToUseWhenIdle_EnemyMinDistance;

    public float AbilityToUseWhenIdle_EnemyMaxDistance = float.MaxValue;

    [Tooltip("Zero means always, 3 means 1 out of 3 times it will go idle")]
    public int AbilityToUseWhenIdle_ChanceToTrigger;

    public int RollChanceToUseTauntAnimation = 1;

    public string[] TauntAnimations;

    public bool CheerCrowdOnTaunt;

    /// <summary>
    /// PetAI plays these when it taunts, and plays no sound when the array is null or empty.
    /// </summary>
    public AudioClip[] TauntSfx;

    public bool AlwaysTauntAfterEnterArena;

    public bool AttacksEnemies = true;

    public bool MakeRandomAttackWhileWalkingToStrategicPosition;

    public bool AttackImmediatelyAfterEnterArena;

    public bool AttackEnemyNonStop;

    public bool AttackInRangeEnemies_WhenEnteringArena;

    public bool AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyFront;

    public bool AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyBack;

    public bool RunAwayAfterSuccesfullAttack;

    /// <summary>
    /// When set, PetAI walks to a point from GetRandomPositionOnLeftOrRightSideOfEnemy instead of
    /// to the enemy's own position.
    /// </summary>
    public bool PreferAttackFromTheSides;

    public bool KeepAttackingIfEnemyStillInRange;

    public bool BlockAttacksFromFront_WhenIdle;

    public bool BlockAttacksFromBehind_WhenIdle;

    public bool BlockAttacksFromFront_WhenMoving;

    public bool BlockAttacksFromBehind_WhenMoving;

    public bool UseRollDodgeToSupriseAttack;

    public bool FleeIfEnemyComesNearWhenMoving;

    public bool FleeIfEnemyComesNearWhenIdle;

    public float MinDistanceToMoveToStrategicPosition;

    public float MaxDistanceToMoveToStrateticPosition;

    public List<MoveToStategicPositionId> MoveStrategy = new List<MoveToStategicPositionId>();

    public float TimeToStayIdleAfterAnActionMin = 1.5f;

    public float TimeToStayIdleAfterAnActionMax = 3f;

    /// <summary>
    /// PetAI draws one value per engagement with GetRandom. The default 1 to 1 gives a single
    /// strike, or two with the AttacksTwice food bonus.
    /// </summary>
    [Tooltip("How many attacks in sequence to perform once you engage in combat.")]
    public MinMaxInt AttackStrikesPerAttackInitiation = new MinMaxInt
    {
        Min = 1,
        Max = 1
    };

    public float MinTimeToWaitToKeepAttacking = 0.2f;

    public float MaxTimeToWaitToKeepAttacking = 0.6f;

    public float MinDistanceToUseBlock = 2.2f;

    /// <summary>
    /// PetAI tries a run only when the enemy's distance lies between DoNotRunIfDistanceTooShort and
    /// this value. With the defaults 2 and 4, an enemy 3 away triggers it and one 1.5 away does
    /// not.
    /// </summary>
    public float RangeToEnterWithEnemyToStartRun = 4f;

    public float DoNotRunIfDistanceTooShort = 2f;

    public int MaxTimesThisWarriorWillHunt = 1;

    public float MinDistanceToRunAway = 3f;

    public float MaxDistanceToRunAway = 6f;

    public float FleeIfEnemyComesNear_Range = 5f;

    public AttackMethodId AttackMethod;

    public AbilityData AttackAbility;

    public AbilityData AbilityToUseBeforeAnAttack;

    public float AbilityToUseBeforeAnAttack_MinDistance;

    public float AbilityToUseBeforeAnAttack_MaxDistance = 10000f;

    public bool AbilityToUseBeforeAnAttack_MustBeInHitRange;
}
