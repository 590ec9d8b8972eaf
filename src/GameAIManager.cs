using System.Collections.Generic;
using AlsaRa.Server;
using UnityEngine;

/// <summary>
/// Runs the fighters the waves send in: each walks in from its entrance, then, while the match is
/// played, goes for its nearest foe and strikes when in reach, resting a while after each action.
/// </summary>
public class GameAIManager : SingletonMonoBehaviour<GameAIManager>
{
    /// <summary>
    /// Fighters sent in and not yet dead.
    /// </summary>
    [System.NonSerialized]
    public List<Creature> AliveGladiators = new List<Creature>();

    /// <summary>
    /// How far apart the fighters of a group walk in.
    /// </summary>
    public float GroupSpacing = 1f;

    public void OnGladiator_Spawned(GameObject gladiator, Vector2 pointToWalkTo)
    {
        Creature creature = gladiator.GetComponent<Creature>();
        if (!AliveGladiators.Contains(creature))
        {
            AliveGladiators.Add(creature);
        }
        creature.GetComponent<AIBaseGladiator>().WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.EnteringArena;
        creature.Move(pointToWalkTo);
    }

    /// <summary>
    /// The group walks in side by side, one behind the other, around the point.
    /// </summary>
    public void OnGladiator_SpawnGroup(List<Creature> gladiators, Vector2 pointToWalkTo, BattleFormationId formation)
    {
        for (int i = 0; i < gladiators.Count; i++)
        {
            OnGladiator_Spawned(gladiators[i].gameObject, pointToWalkTo + new Vector2(0f, (i - (gladiators.Count - 1) / 2f) * GroupSpacing));
        }
    }

    public void OnGladiator_Death(GameObject gladiator)
    {
        AliveGladiators.Remove(gladiator.GetComponent<Creature>());
    }

    /// <summary>
    /// A living gladiator (not a beast) in the arena, or null when there is none.
    /// </summary>
    public Creature GetRandomGladiatorThatIsNotAnimal()
    {
        List<Creature> gladiators = AliveGladiators.FindAll(c => c.State != StateId.Dead && c.gameObject.activeInHierarchy && c.CreatureDataRef.AttackAudioTypeSound == AttackAudioType.Gladiator);
        return gladiators.Count > 0 ? gladiators[Random.Range(0, gladiators.Count)] : null;
    }

    void Update()
    {
        if (SingletonMonoBehaviour<GameServer>.Instance.State != GameServer.StateId.Playing)
        {
            return;
        }
        for (int i = 0; i < AliveGladiators.Count; i++)
        {
            Think(AliveGladiators[i], AliveGladiators[i].GetComponent<AIBaseGladiator>());
        }
    }

    /// <summary>
    /// One fighter's turn (none while it cannot be given commands, as when afraid): done walking
    /// in, it blocks the nearest foe as its settings say, waits out its rest, then attacks the
    /// nearest foe in reach (lowering its shield, with its ability first when it may) or walks at
    /// it.
    /// </summary>
    void Think(Creature me, AIBaseGladiator ai)
    {
        if (me.State == StateId.Dead)
        {
            return;
        }
        if (ai.WhatIAmDoingNow == AIGladiatorWhatIAmDoingNowId.EnteringArena)
        {
            if (!me.IsInMovingState())
            {
                ai.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.Idle;
            }
            return;
        }
        bool free = ai.BehaviourSettings.AttacksEnemies && (me.State == StateId.Stopped || me.State == StateId.Move) && !me.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
        Creature enemy = free ? SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, float.MaxValue) : null;
        ai.BlockIfSettingsSay(enemy);
        if (!free || Time.time < ai.IdleUntil)
        {
            return;
        }

        if (enemy == null)
        {
            ai.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.Idle;
            return;
        }
        ai.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.AttackingEnemy;
        if (ai.IsInHitRange(enemy))
        {
            ai.BlockIfSettingsSay(null);
            if (ai.CanUseAbilityBeforeAttack(enemy))
            {
                ai.UseAbilityBeforeAttack(enemy);
            }
            else
            {
                ai.MakeAttack(enemy);
            }
            ai.IdleUntil = Time.time + Random.Range(ai.BehaviourSettings.TimeToStayIdleAfterAnActionMin, ai.BehaviourSettings.TimeToStayIdleAfterAnActionMax);
        }
        else if (me.State == StateId.Stopped || Vector2.Distance(me.MovementController.MovingTo, enemy.Position) > me.Attributes.HorizontalRange * 1.5f)
        {
            me.Move(ai.BehaviourSettings.PreferAttackFromTheSides ? ai.GetRandomPositionOnLeftOrRightSideOfEnemy(enemy) : enemy.Position);
        }
    }
}
