/*
 * Controls a pet creature that stays near its master, plays a taunt animation after idling, and
 * attacks enemies chosen by its strategy. ChangeMaster hooks the master's damage or basic-attack
 * events, or arms a random-attack timer. Those handlers, GoAttackEnemy and Update all end in the
 * FindSomeoneToAttack coroutine. MyState is shared by the coroutines, the handlers and Update. For
 * the handlers and Update, only Idle and MovingAroundMyMasterPosition accept a new attack; in
 * other states a target waits in QueTargetToAttack until Update finds the pet Idle and stopped.
 * Update reads PetMaster's position, so a master must be assigned before the pet goes Idle.
 */
using System.Collections;
using System.Collections.Generic;
using AlsaRa.Server;
using UnityEngine;

public class PetAI : MonoBehaviour
{
    public enum PetStateId
    {
        Idle,
        MovingAroundMyMasterPosition,
        Attack,
        Terrorize,
        None
    }

    public enum PetStrategyId
    {
        AttackAnyoneWhoAttackMe,
        MaulDownLowHealthEnemy,
        AttackRandomlyAround,
        AttackAnyoneIAttack
    }

    /// <summary>
    /// Distance that triggers following. InitializePet scales it by a random 0.92 to 1.07, so 2.1
    /// ends up between about 1.93 and 2.25 for each pet.
    /// </summary>
    private float MinimumDistanceToStartFollow = 2.1f;

    /// <summary>
    /// Bounds in seconds for the random-attack countdown; the countdown is redrawn from them on
    /// every reset.
    /// </summary>
    private float MinTimeToRandomlyAttackAround = 3f;

    private float MaxTimeToRandomAttackAround = 4.5f;

    public GameObject PetMaster;

    public PetStrategyId MyStrategy;

    /// <summary>
    /// Starts as Idle, the enum's zero value; the coroutines, the event handlers and Update all
    /// read and write it.
    /// </summary>
    private PetStateId MyState;

    /// <summary>
    /// Bonuses already applied. SetFoodBonuses compares new lists against it, and
    /// FindSomeoneToAttack checks it for AttacksTwice.
    /// </summary>
    private List<PetFoodBonusId> PetBonus = new List<PetFoodBonusId>();

    /// <summary>
    /// Seconds of idling near the master before the taunt plays; SetTerror redraws it from 3 to 7.
    /// </summary>
    private float NextRandomTimeToTerror = 3f;

    /// <summary>
    /// Multiplier passed to every IsInHitRange check in this class.
    /// </summary>
    private float HitRangeMultiplier = 0.8f;

    private float? CooldownAfterAttack;

    /// <summary>
    /// Counts down in Update only under AttackRandomlyAround, and only while the pet is Idle or
    /// following.
    /// </summary>
    private float TimerToNextRandomAttack;

    /// <summary>
    /// Counts up idle time near the master; during Terrorize it instead holds the taunt time left
    /// and counts down.
    /// </summary>
    private float IdleTimer;

    /// <summary>
    /// Target handed in while the pet was busy. Update starts it once the pet is Idle and stopped,
    /// and a newer target overwrites it.
    /// </summary>
    private Creature QueTargetToAttack;

    public GladiatorTemplateData TemplateData;

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Moves the event hook from the old master to the new one, so the pet reacts to one master
    /// only; the strategy picks which event. Under AttackRandomlyAround nothing is hooked, and the
    /// first countdown is drawn instead.
    /// </summary>
    public void ChangeMaster(GameObject newMaster)
    {
        if (PetMaster != null)
        {
            if (MyStrategy == PetStrategyId.AttackAnyoneWhoAttackMe)
            {
                PetMaster.GetComponent<Creature>().UnsubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, OnAfterReceiveDamageSource);
            }
            else if (MyStrategy == PetStrategyId.AttackAnyoneIAttack)
            {
                PetMaster.GetComponent<Creature>().UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, PetMaster_OnAfterPerformBasicAttack);
            }
        }
        PetMaster = newMaster;
        if (MyStrategy == PetStrategyId.AttackAnyoneWhoAttackMe)
        {
            PetMaster.GetComponent<Creature>().SubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, OnAfterReceiveDamageSource);
        }
        else if (MyStrategy == PetStrategyId.AttackAnyoneIAttack)
        {
            PetMaster.GetComponent<Creature>().SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, PetMaster_OnAfterPerformBasicAttack);
        }
        else if (MyStrategy == PetStrategyId.AttackRandomlyAround)
        {
            TimerToNextRandomAttack = Random.Range(MinTimeToRandomlyAttackAround, MaxTimeToRandomAttackAround);
        }
    }

    /// <summary>
    /// Applies only the bonuses that are in foods but not yet in PetBonus, so passing the same food
    /// again does not stack it. Afterwards PetBonus refers to the caller's list object itself, so
    /// later edits to that list change the AttacksTwice check.
    /// </summary>
    public void SetFoodBonuses(List<PetFoodBonusId> foods)
    {
        if (foods.Contains(PetFoodBonusId.AttackStunsFor1Second) && !PetBonus.Contains(PetFoodBonusId.AttackStunsFor1Second))
        {
            // Loads an ability prefab by a fixed asset id and gives it to the pet in its first
            // free memory slot.
            AbilityData abilityData = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(new AssetId(132081137644797320L)).LoadComponentFromGameObject<AbilityData>();
            GetComponent<Creature>().CreateAbilityOnFirstAvailableMemorySlot(abilityData, 0);
        }
        if (foods.Contains(PetFoodBonusId.DoubleDamage) && !PetBonus.Contains(PetFoodBonusId.DoubleDamage))
        {
            GetComponent<Creature>().Attributes.TotalBonusPercentDamage += 50f;
        }
        PetBonus = foods;
    }

    /// <summary>
    /// Draws the first taunt delay, hooks the pet's own basic attacks to restart the random-attack
    /// timer, and grants a fixed ability. The follow distance is multiplied in place, so a second
    /// call compounds the random scaling.
    /// </summary>
    public void InitializePet()
    {
        SetTerror();
        GetComponent<Creature>().SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
        AbilityData abilityData = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(new AssetId(132065121632362154L)).LoadComponentFromGameObject<AbilityData>();
        GetComponent<Creature>().CreateAbilityOnFirstAvailableMemorySlot(abilityData, 0);
        MinimumDistanceToStartFollow *= Random.Range(0.92f, 1.07f);
    }

    /// <summary>
    /// ChangeMaster subscribes this on the master, so it fires when the master takes damage. A free
    /// pet attacks a living attacker at once. A busy pet queues the attacker, dead or not, and
    /// Update later drops dead queued targets.
    /// </summary>
    public void OnAfterReceiveDamageSource(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
    {
        // Unity cannot start coroutines on an inactive GameObject, so events that arrive while the
        // pet is disabled are ignored.
        if (!base.gameObject.activeInHierarchy)
        {
            return;
        }
        DamageSourceEventArgs damageSourceEventArgs = eventArgs as DamageSourceEventArgs;
        if ((bool)damageSourceEventArgs.Attacker)
        {
            if (MyState == PetStateId.Idle || MyState == PetStateId.MovingAroundMyMasterPosition)
            {
                if (damageSourceEventArgs.Attacker.State != StateId.Dead)
                {
                    MyState = PetStateId.Attack;
                    StartCoroutine(FindSomeoneToAttack(GetComponent<Creature>(), damageSourceEventArgs.Attacker));
                }
            }
            else
            {
                QueTargetToAttack = damageSourceEventArgs.Attacker;
            }
        }
    }

    /// <summary>
    /// Subscribed on the master's basic attacks. The pet goes after the first defender that is not
    /// dead, attacking now when free or queuing it when busy. No defenders, or only dead ones,
    /// leaves the pet as it was.
    /// </summary>
    public void PetMaster_OnAfterPerformBasicAttack(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
    {
        if (!base.gameObject.activeInHierarchy)
        {
            return;
        }
        PerformBasicAttackEventData performBasicAttackEventData = eventArgs as PerformBasicAttackEventData;
        if (!performBasicAttackEventData.AttackerRef)
        {
            return;
        }
        if (MyState == PetStateId.Idle || MyState == PetStateId.MovingAroundMyMasterPosition)
        {
            if (performBasicAttackEventData.DefenderRef == null || performBasicAttackEventData.DefenderRef.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < performBasicAttackEventData.DefenderRef.Count; i++)
            {
                if (performBasicAttackEventData.DefenderRef[i].State != StateId.Dead)
                {
                    MyState = PetStateId.Attack;
                    StartCoroutine(FindSomeoneToAttack(GetComponent<Creature>(), performBasicAttackEventData.DefenderRef[i]));
                    break;
                }
            }
        }
        else
        {
            if (performBasicAttackEventData.DefenderRef == null || performBasicAttackEventData.DefenderRef.Count <= 0)
            {
                return;
            }
            for (int j = 0; j < performBasicAttackEventData.DefenderRef.Count; j++)
            {
                if (performBasicAttackEventData.DefenderRef[j].State != StateId.Dead)
                {
                    QueTargetToAttack = performBasicAttackEventData.DefenderRef[j];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Forces an attack from outside. It stops every coroutine on this component, including
    /// following and attacking, and sets None so that Update starts nothing. Targets the handlers
    /// queue during the short delay are cleared when the delay ends.
    /// </summary>
    public void GoAttackEnemy(Creature enemy)
    {
        if (base.gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            MyState = PetStateId.None;
            QueTargetToAttack = null;
            StartCoroutine(WaitRoutinesAndGoAttack(enemy));
        }
    }

    private IEnumerator WaitRoutinesAndGoAttack(Creature enemy)
    {
        // Random delay of 0.01 to 0.15 s before the pet stops and attacks.
        float randomTime = Random.Range(0.01f, 0.15f);
        yield return new WaitForSeconds(randomTime);
        GetComponent<Creature>().Stop();
        MyState = PetStateId.Attack;
        QueTargetToAttack = null;
        StartCoroutine(FindSomeoneToAttack(GetComponent<Creature>(), enemy));
    }

    /// <summary>
    /// InitializePet subscribes this on the pet itself. Each basic attack restarts the
    /// random-attack countdown: a draw of 4 s means the next random attack waits 4 s from that
    /// strike.
    /// </summary>
    public void OnAfterPerformBasicAttack(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
    {
        TimerToNextRandomAttack = Random.Range(MinTimeToRandomlyAttackAround, MaxTimeToRandomAttackAround);
    }

    /// <summary>
    /// Draws the next taunt delay, from 3 to 7 seconds.
    /// </summary>
    private void SetTerror()
    {
        NextRandomTimeToTerror = Random.Range(3f, 7f);
    }

    private void Update()
    {
        // Skip while inactive or while a game server exists and is not Playing.
        if (!base.gameObject.activeInHierarchy || (bool)SingletonMonoBehaviour<GameServer>.Instance && SingletonMonoBehaviour<GameServer>.Instance.State != GameServer.StateId.Playing)
        {
            return;
        }
        Creature me = GetComponent<Creature>();
        switch (MyState)
        {
            case PetStateId.Idle:
                {
                    // Idle logic waits until the creature reports Stopped, so queued attacks and
                    // following never cut into its current action.
                    if (me.State != StateId.Stopped)
                    {
                        break;
                    }
                    if ((bool)QueTargetToAttack)
                    {
                        if (QueTargetToAttack.State != StateId.Dead)
                        {
                            MyState = PetStateId.Attack;
                            StartCoroutine(FindSomeoneToAttack(GetComponent<Creature>(), QueTargetToAttack));
                            QueTargetToAttack = null;
                            // The attack owns the pet now: no following or taunt this frame.
                            break;
                        }
                        // A dead queued target is dropped, and normal idle handling continues in
                        // the same frame.
                        QueTargetToAttack = null;
                    }
                    // Following starts beyond 1.2 times the follow distance, while MoveNearMaster
                    // stops inside 1 times it. With 2.1, the pet starts at 2.52 and stops under
                    // 2.1, which keeps it from toggling at a single edge. Only x and y count.
                    if (!(Vector2.Distance(PetMaster.transform.position, base.transform.position) >= MinimumDistanceToStartFollow * 1.2f))
                    {
                        // Idle time builds only while the pet is close to the master;
                        // MoveNearMaster zeroes it on arrival.
                        IdleTimer += Time.deltaTime;
                        if (IdleTimer >= NextRandomTimeToTerror)
                        {
                            CreatureData.AnimationData animationData = GetComponent<AvatarData>().GetAnimationData("terrorizing");
                            MyState = PetStateId.Terrorize;
                            GetComponent<CreatureAnimationClientObject>().PlayAnimation("terrorizing");
                            // From here IdleTimer is the taunt time left, which Terrorize counts
                            // down.
                            IdleTimer = animationData.LengthInSeconds;
                            // Requires an AIBaseGladiator on the pet; its taunt sounds are played
                            // when any are set.
                            AIGladiatorBehaviourSettings behaviourSettings = GetComponent<AIBaseGladiator>().BehaviourSettings;
                            if (behaviourSettings.TauntSfx != null && behaviourSettings.TauntSfx.Length != 0)
                            {
                                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(behaviourSettings.TauntSfx);
                            }
                        }
                    }
                    else
                    {
                        MyState = PetStateId.MovingAroundMyMasterPosition;
                        StartCoroutine(MoveNearMaster());
                    }
                    break;
                }
            case PetStateId.Terrorize:
                {
                    // The taunt ends once 10% of the clip remains: a 2 s clip returns to Idle
                    // after 1.8 s, with a fresh 3 to 7 s delay.
                    IdleTimer -= Time.deltaTime;
                    CreatureData.AnimationData animationData = GetComponent<AvatarData>().GetAnimationData("terrorizing");
                    if (IdleTimer <= animationData.LengthInSeconds * 0.1f)
                    {
                        GetComponent<CreatureAnimationClientObject>().Stand();
                        IdleTimer = 0f;
                        SetTerror();
                        MyState = PetStateId.Idle;
                    }
                    break;
                }
        }
        // Random attacks only fire from Idle or following; the timer starts again when one fires
        // (finding no enemy or not) and at the pet's next basic attack.
        if (MyStrategy == PetStrategyId.AttackRandomlyAround && (MyState == PetStateId.Idle || MyState == PetStateId.MovingAroundMyMasterPosition))
        {
            TimerToNextRandomAttack -= Time.deltaTime;
            if (TimerToNextRandomAttack <= 0f)
            {
                TimerToNextRandomAttack = Random.Range(MinTimeToRandomlyAttackAround, MaxTimeToRandomAttackAround);
                MyState = PetStateId.Attack;
                // A null enemy makes FindSomeoneToAttack search for the nearest enemy the master
                // can attack.
                StartCoroutine(FindSomeoneToAttack(GetComponent<Creature>(), null));
            }
        }
    }

    /// <summary>
    /// Stopped, DirectionalMove and Move count as free; the attack routine waits for one of these
    /// before it starts and again before it ends.
    /// </summary>
    private bool IsStopedOrMoving()
    {
        if (GetComponent<Creature>().State == StateId.Stopped)
        {
            return true;
        }
        if (GetComponent<Creature>().State == StateId.DirectionalMove)
        {
            return true;
        }
        if (GetComponent<Creature>().State == StateId.Move)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks toward where the master stood when the walk began. It ends when the pet is within the
    /// follow distance, when movement stops, or when MyState leaves MovingAroundMyMasterPosition.
    /// </summary>
    private IEnumerator MoveNearMaster()
    {
        if (MyState != PetStateId.MovingAroundMyMasterPosition)
        {
            yield break;
        }
        Creature me = GetComponent<Creature>();
        List<Vector3> vectorPathToTarget = null;
        // The path is computed asynchronously and polled once per frame; with no engine, or no
        // path found, Move gets a null path.
        if ((bool)SingletonMonoBehaviour<PathfindingEngine>.Instance)
        {
            AStarSearchQuery query = SingletonMonoBehaviour<PathfindingEngine>.Instance.SearchAsync(me.Position, PetMaster.transform.position);
            while (!query.IsPathComputed)
            {
                yield return null;
            }
            SingletonMonoBehaviour<PathfindingEngine>.Instance.CompleteAsyncPathQuery(query);
            if (query.PathFound)
            {
                vectorPathToTarget = query.VectorPath;
            }
        }
        // Checked again because an attack may have taken over while the path was being computed.
        if (MyState != PetStateId.MovingAroundMyMasterPosition)
        {
            yield break;
        }
        GetComponent<Creature>().Move(PetMaster.transform.position, vectorPathToTarget);
        while ((me.State == StateId.Move || me.State == StateId.DirectionalMove) && MyState == PetStateId.MovingAroundMyMasterPosition && Vector2.Distance(PetMaster.transform.position, base.transform.position) >= MinimumDistanceToStartFollow)
        {
            yield return null;
        }
        // Resets to Idle only if the pet is still following, so an attack that started meanwhile
        // keeps its state.
        if (MyState == PetStateId.MovingAroundMyMasterPosition)
        {
            me.Stop();
            MyState = PetStateId.Idle;
            IdleTimer = 0f;
        }
    }

    /// <summary>
    /// Waits until the pet is free, then attacks the given enemy, or, when that is null, the
    /// nearest enemy the master can attack. In hit range it strikes at once; otherwise it walks
    /// toward the enemy and strikes on reaching range. Normal exits wait until the pet is free
    /// again, stop it and set Idle. If the pet dies between strikes, the routine quits immediately.
    /// </summary>
    private IEnumerator FindSomeoneToAttack(Creature me, Creature enemy)
    {
        while (!IsStopedOrMoving())
        {
            yield return null;
        }
        AIBaseGladiator myAi = me.GetComponent<AIBaseGladiator>();
        AIGladiatorBehaviourSettings behave = myAi.BehaviourSettings;
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.AttackingEnemy;
        if (enemy == null)
        {
            // The search centres on the master, with unlimited range.
            enemy = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(PetMaster.GetComponent<Creature>(), float.MaxValue);
        }
        // No enemy, or one the pet cannot attack, goes straight to the final stop and Idle.
        if (enemy != null && me.CanAttack(enemy))
        {
            bool wasAbleToMakeAttack = false;
            if (myAi.IsInHitRange(enemy, HitRangeMultiplier))
            {
                // Strike count example: the default 1 to 1 gives 1, and AttacksTwice makes it 2.
                // MakeAttack runs, the pet waits for Stopped, then MakeAttack runs again and the
                // loop ends.
                int totalAttacksToMake = behave.AttackStrikesPerAttackInitiation.GetRandom();
                if (PetBonus.Contains(PetFoodBonusId.AttacksTwice))
                {
                    totalAttacksToMake++;
                }
                while (true)
                {
                    wasAbleToMakeAttack = true;
                    totalAttacksToMake--;
                    myAi.MakeAttack(enemy);
                    if (totalAttacksToMake <= 0)
                    {
                        break;
                    }
                    while (me.State != StateId.Stopped)
                    {
                        if (me.State == StateId.Dead)
                        {
                            yield break;
                        }
                        yield return null;
                    }
                }
            }
            else
            {
                // The move goal is fixed here, while the range checks below are made against the
                // enemy object on every frame.
                Vector2 positionToAttack = enemy.Position;
                if (behave.PreferAttackFromTheSides)
                {
                    positionToAttack = myAi.GetRandomPositionOnLeftOrRightSideOfEnemy(enemy);
                }
                List<Vector3> vectorPathToTarget = null;
                if ((bool)SingletonMonoBehaviour<PathfindingEngine>.Instance)
                {
                    AStarSearchQuery query = SingletonMonoBehaviour<PathfindingEngine>.Instance.SearchAsync(me.Position, positionToAttack);
                    while (!query.IsPathComputed)
                    {
                        yield return null;
                    }
                    SingletonMonoBehaviour<PathfindingEngine>.Instance.CompleteAsyncPathQuery(query);
                    if (query.PathFound)
                    {
                        vectorPathToTarget = query.VectorPath;
                    }
                }
                me.Move(positionToAttack, vectorPathToTarget);
                // The initiate-attack sound plays as the approach begins.
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(me.Attributes.InitiateAttackClip);
                float distanceToEnemy = Vector2.Distance(enemy.Position, me.Position);
                // Run band example with the defaults 2 and 4: an enemy 3 away makes the pet try a
                // run, while one 1.5 or 5 away does not.
                if (distanceToEnemy <= myAi.BehaviourSettings.RangeToEnterWithEnemyToStartRun && distanceToEnemy >= myAi.BehaviourSettings.DoNotRunIfDistanceTooShort)
                {
                    myAi.UseRunIfAvailable(enemy);
                }
                // Each frame of movement rechecks whether the enemy can still be attacked and
                // whether it is in range.
                while (me.IsInMovingState())
                {
                    if (!me.CanAttack(enemy))
                    {
                        // Stops the pet and sets Idle only from a free state; the routine ends
                        // either way.
                        if (IsStopedOrMoving())
                        {
                            me.Stop();
                            MyState = PetStateId.Idle;
                            IdleTimer = 0f;
                        }
                        yield break;
                    }
                    if (myAi.IsInHitRange(enemy, HitRangeMultiplier))
                    {
                        // An ability used before the attack must finish, reaching Stopped, before
                        // the strikes begin.
                        if (myAi.CanUseAbilityBeforeAttack(enemy))
                        {
                            myAi.UseAbilityBeforeAttack(enemy);
                            while (me.State != StateId.Stopped)
                            {
                                if (me.State == StateId.Dead)
                                {
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                        int totalAttacksToMake = behave.AttackStrikesPerAttackInitiation.GetRandom();
                        if (PetBonus.Contains(PetFoodBonusId.AttacksTwice))
                        {
                            totalAttacksToMake++;
                        }
                        while (true)
                        {
                            wasAbleToMakeAttack = true;
                            totalAttacksToMake--;
                            myAi.MakeAttack(enemy);
                            if (totalAttacksToMake <= 0)
                            {
                                break;
                            }
                            while (me.State != StateId.Stopped)
                            {
                                if (me.State == StateId.Dead)
                                {
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }
            // If movement ended without the enemy coming into range, one attack is still made, and
            // the routine waits for it to finish.
            if (!wasAbleToMakeAttack)
            {
                myAi.MakeAttack(enemy);
                while (me.State != StateId.Stopped)
                {
                    if (me.State == StateId.Dead)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
        }
        // Waits for a free state so that Stop is not called while the creature is in any other
        // state.
        while (!IsStopedOrMoving())
        {
            yield return null;
        }
        me.Stop();
        MyState = PetStateId.Idle;
    }
}
