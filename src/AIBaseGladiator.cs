using AlsaRa.Server;
using UnityEngine;

/// <summary>
/// The fighting moves of a creature run by the AI (a gladiator of the waves or a pet), tuned by
/// its BehaviourSettings: reach checks, attacks, the run and the ability used before an attack.
/// </summary>
public class AIBaseGladiator : MonoBehaviour
{
    public AIGladiatorBehaviourSettings BehaviourSettings = new AIGladiatorBehaviourSettings();

    [System.NonSerialized]
    public AIGladiatorWhatIAmDoingNowId WhatIAmDoingNow;

    /// <summary>
    /// The AI stays idle until this time after an action.
    /// </summary>
    [System.NonSerialized]
    public float IdleUntil;

    Creature Me
    {
        get { return GetComponent<Creature>(); }
    }

    /// <summary>
    /// Whether a basic attack made facing the enemy would reach it: the weapon's reach, scaled by
    /// rangeMultiplier, plus half the enemy's body, across and up or down.
    /// </summary>
    public bool IsInHitRange(Creature enemy, float rangeMultiplier = 1f)
    {
        Creature me = Me;
        float across = me.Attributes.HorizontalRange * rangeMultiplier + enemy.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2f;
        float upDown = me.Attributes.VerticalRange * rangeMultiplier + enemy.CreatureDataRef.HitboxForVertical.size.y / 2f;
        return Mathf.Abs(enemy.Position.x - me.Position.x) <= across && Mathf.Abs(enemy.Position.y - me.Position.y) <= upDown;
    }

    /// <summary>
    /// Turns to the enemy and swings.
    /// </summary>
    public void MakeAttack(Creature enemy)
    {
        Me.AttackForward(true, null, FacingTo(enemy), null);
    }

    /// <summary>
    /// A point beside the enemy, left or right at random, at the edge of this creature's reach.
    /// </summary>
    public Vector2 GetRandomPositionOnLeftOrRightSideOfEnemy(Creature enemy)
    {
        float side = Random.Range(0, 2) == 0 ? -1f : 1f;
        return enemy.Position + new Vector2(side * Me.Attributes.HorizontalRange * 0.8f, 0f);
    }

    /// <summary>
    /// Casts the run ability when the creature has one and it is ready.
    /// </summary>
    public void UseRunIfAvailable(Creature enemy)
    {
        Creature me = Me;
        for (int i = 0; i < me.MemorizedAbilities.Count; i++)
        {
            if (me.MemorizedAbilities[i].DataRef != null && me.MemorizedAbilities[i].DataRef.GetComponent<PassiveRunScriptData>() != null)
            {
                me.UseAbility(i, Targets(enemy));
                return;
            }
        }
    }

    /// <summary>
    /// The settings name an ability for before an attack, the enemy is within its distances (and
    /// in reach when that is asked), and its slot is ready.
    /// </summary>
    public bool CanUseAbilityBeforeAttack(Creature enemy)
    {
        AbilityData ability = BehaviourSettings.AbilityToUseBeforeAnAttack;
        if (ability == null)
        {
            return false;
        }
        float distance = Vector2.Distance(enemy.Position, Me.Position);
        if (distance < BehaviourSettings.AbilityToUseBeforeAnAttack_MinDistance || distance > BehaviourSettings.AbilityToUseBeforeAnAttack_MaxDistance)
        {
            return false;
        }
        if (BehaviourSettings.AbilityToUseBeforeAnAttack_MustBeInHitRange && !IsInHitRange(enemy))
        {
            return false;
        }
        int slot = SlotOf(ability);
        return slot >= 0 && Me.MemorizedAbilities[slot].CooldownTimer <= 0f && Me.Attributes.Energy >= ability.EnergySlotCost;
    }

    public void UseAbilityBeforeAttack(Creature enemy)
    {
        Me.FaceDirection(FacingTo(enemy));
        Me.UseAbility(SlotOf(BehaviourSettings.AbilityToUseBeforeAnAttack), Targets(enemy));
    }

    /// <summary>
    /// Raises the shield, turned to the enemy, while it is within MinDistanceToUseBlock and the
    /// settings block attacks from its side (front or behind) when idle or moving as this
    /// creature is; lowers it otherwise (always with no enemy).
    /// </summary>
    public void BlockIfSettingsSay(Creature enemy)
    {
        Creature me = Me;
        bool block = false;
        if (enemy != null && Vector2.Distance(enemy.Position, me.Position) <= BehaviourSettings.MinDistanceToUseBlock)
        {
            bool front = FacingTo(enemy) == me.ForwardDirection;
            block = me.IsInMovingState()
                ? (front ? BehaviourSettings.BlockAttacksFromFront_WhenMoving : BehaviourSettings.BlockAttacksFromBehind_WhenMoving)
                : (front ? BehaviourSettings.BlockAttacksFromFront_WhenIdle : BehaviourSettings.BlockAttacksFromBehind_WhenIdle);
        }
        if (block)
        {
            me.FaceDirection(FacingTo(enemy));
            if (!me.IsInModifiedState(ModifiedStateId.Blocking))
            {
                me.AddModifiedState(ModifiedStateId.Blocking);
            }
        }
        else if (me.IsInModifiedState(ModifiedStateId.Blocking))
        {
            me.RemoveModifiedState(ModifiedStateId.Blocking);
        }
    }

    int SlotOf(AbilityData ability)
    {
        return Me.MemorizedAbilities.FindIndex(m => m.DataRef == ability);
    }

    CreatureForwardDirectionId FacingTo(Creature enemy)
    {
        return enemy.Position.x < Me.Position.x ? CreatureForwardDirectionId.Left : CreatureForwardDirectionId.Right;
    }

    ServerAbilityCastTargetData Targets(Creature enemy)
    {
        return new ServerAbilityCastTargetData() { Caster = Me, TargetObject = enemy, TargetLocation = enemy.Position };
    }
}
