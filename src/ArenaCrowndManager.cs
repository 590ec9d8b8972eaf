/*
 * Tracks a 0 to 100 crowd favor score for the arena and turns it into crowd reactions: thrown
 * stones, dropped items, statues and cheer sounds. Game events call ModifyCrowdPleasure, which
 * adjusts favor, may roll item drops and fires one-time threshold bonuses; TauntTheCrowd picks a
 * reaction band from the current favor and then spends favor. Update periodically throws a stone
 * at a random gladiator while play is running, counts down the ultimate timer and moves
 * CrowndFavorUpdater. Stones come from a pool filled once in Start, while items are instantiated
 * per throw by the ThrowObject coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;

public class ArenaCrowndManager : SingletonMonoBehaviour<ArenaCrowndManager>
{
    public GameObject[] ItemsToThrow;
    public GameObject[] StoneThrowPrefabs;

    /// <summary>
    /// Inactive stone instances built in Start; ThrowStone takes from the end. The list is private
    /// and filled only in Start, so within this class at most MaxStones stones are thrown per
    /// instance.
    /// </summary>
    List<GameObject> StonePool = new List<GameObject>();
    public int MaxStones = 50;

    /// <summary>
    /// Current favor. Changes in ModifyCrowdPleasure and TauntTheCrowd end with a clamp to
    /// MinCrowndFavor..MaxCrowndFavor; NonSerialized keeps the inspector from supplying a value.
    /// </summary>
    [System.NonSerialized]
    public float CrowndFavor;
    /// <summary>
    /// Value computed in Update: during an ultimate it follows the remaining time on the 0 to 100
    /// scale, otherwise it eases toward CrowndFavor each frame.
    /// </summary>
    public float CrowndFavorUpdater;
    public const float MaxCrowndFavor = 100;
    public const float MinCrowndFavor = 0;

    public const float MinimumCrowdFavorForUltimate = 30;
    float LastTimeCrowdWasPleased;

    const float PointsPenaltyForNotPleasing = 8;
    const float MaxTimeBeforePenaltyOccurs = 10;

    /// <summary>
    /// Remaining ultimate time in seconds; null means no ultimate is running. This class only
    /// counts it down and clears it.
    /// </summary>
    public float? IsUltimateActiveTimer;
    /// <summary>
    /// Full ultimate duration, used as the divisor for CrowndFavorUpdater while the timer runs, so
    /// it must be non-zero then.
    /// </summary>
    public float UltimateMaxTime;

    /// <summary>
    /// Favor values that each trigger a one-time item bonus in ModifyCrowdPleasure; the last entry
    /// gives the larger guaranteed drop.
    /// </summary>
    public float[] FavorPercentToTriggerCrowdBonus;
    /// <summary>
    /// Parallel to FavorPercentToTriggerCrowdBonus; entries are only ever set to true here, so each
    /// threshold fires at most once per instance.
    /// </summary>
    bool[] FavorBonusForCrowdTriggered;

    public AudioClip[] ThrowWindFx;


    /// <summary>
    /// Interpolates the stone-throw delay range between the base times and the amulet times by the
    /// level ratio, which Mathf.Lerp clamps to 0..1. Example: level 1 of 2 gives 0.5, so x =
    /// Lerp(25, 8, 0.5) = 16.5 and y = Lerp(40, 13, 0.5) = 26.5 seconds.
    /// </summary>
    public static Vector2 GetActualCooldownForThrowStonesBasedOnAmuletPower(float currentLevelOfAmulet, float maxLevelOfAmulet )
    {
        float AmuletFactor = currentLevelOfAmulet / maxLevelOfAmulet;        
        return new Vector2( Mathf.Lerp( MinTimeToThrowNextStone, MinTimeToThrowNextStoneWithAmulet, AmuletFactor ), Mathf.Lerp( MaxTimeToThrowNextStone, MaxTimeToThrowNextStoneWithAmulet, AmuletFactor ) );        
    }


    public const float MinTimeToThrowNextStoneWithAmulet = 8;
    public const float MaxTimeToThrowNextStoneWithAmulet = 13;
    public const float MinTimeToThrowNextStone = 25;
    public const float MaxTimeToThrowNextStone = 40;
    /// <summary>
    /// Seconds left until the next automatic stone; null means Update must roll a new delay.
    /// </summary>
    float? TimeToNextStoneThrow;

    protected override void Awake()
    {
        base.Awake();
        // Without thresholds the flag array stays null, which does no harm because the loop in
        // ModifyCrowdPleasure never indexes it then.
        if(FavorPercentToTriggerCrowdBonus.Length > 0)
        {
            FavorBonusForCrowdTriggered = new bool[FavorPercentToTriggerCrowdBonus.Length];
        }

    }
    void Start()
    {
        // Prewarm the pool with MaxStones randomly chosen prefabs, parented here and hidden until
        // thrown.
        for(int i = 0; i < MaxStones; i ++)
        {
            GameObject NewStone = GameObject.Instantiate(StoneThrowPrefabs[Random.Range(0, StoneThrowPrefabs.Length)]);
            NewStone.transform.SetParent(this.transform);
            NewStone.SetActive(false);
            StonePool.Add(NewStone);
        }

        // With the starting-energy amulet active in a campaign, favor starts at the amulet bonus
        // instead of zero.
        if(PlayerProfile.Instance.ActiveCampaign != null)
        {
            if( PlayerProfile.Instance.ActiveCampaign.IsAmuletActive( ArtifactAmuletOfEgyptId.BonusStartingEnergy ) )
            {
                CrowndFavor = AmuletStoreBuilding.GetExtraBonusEnergyForAmulet();
            }
        }
    }

    /// <summary>
    /// Base favor change per event; ids not listed return 0, and negative values lower favor.
    /// </summary>
    public static int GetCrowndFavorForEffect(CrowdPleasureId id)
    {
        switch(id)
        {
            case CrowdPleasureId.Hit:
                return 0;
            case CrowdPleasureId.Kill:
                return 4;
            case CrowdPleasureId.HeroHurt:
                return 0;
            case CrowdPleasureId.HeroFallDown:
                return -2;
            case CrowdPleasureId.Exhausted:
                return -3;
            case CrowdPleasureId.HeroDoubleKill:
                return 4;
            case CrowdPleasureId.HeroTripleKillAndAbove:
                return 8;
            case CrowdPleasureId.MultiDodgeWithRoll:
                return 2;
            case CrowdPleasureId.BlockAttack:
                return 2;
            case CrowdPleasureId.BackstabKill:
                return 4;
            case CrowdPleasureId.Decapitation:
                return 0;
            case CrowdPleasureId.PitHole:
                return 10;
        }
        return 0;
    }

    /// <summary>
    /// Main entry for game events. Example: favor 25 and a Kill adds 4 to reach 29, plays a cheer,
    /// records the pleased time, then has a 1 in 12 chance to drop one item and may cross a bonus
    /// threshold.
    /// </summary>
    public void ModifyCrowdPleasure(CrowdPleasureId id, int bonusFavor = 0)
    {

        // While the crowd is unavailable the call has no effect at all, including no drops or
        // bonuses.
        if(SingletonMonoBehaviour<UIUltimate>.Instance.IsCrowdAvailable() == false)
        {
            return;
        }

        CrowndFavor += GetCrowndFavorForEffect( id ) + bonusFavor;

        // Fall and exhaustion cost an extra 8 to 13 points on top of the table value, since
        // integer Random.Range excludes 14; the neutral events listed make no sound; everything
        // else cheers and refreshes LastTimeCrowdWasPleased.
        switch (id)
        {
            case CrowdPleasureId.HeroFallDown:
            case CrowdPleasureId.Exhausted:

                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerDown();
                CrowndFavor -= UnityEngine.Random.Range( 8, 14);                
                break;
            
            case CrowdPleasureId.MultiDodgeWithRoll:
            case CrowdPleasureId.BlockAttack:
            case CrowdPleasureId.Hit:
            case CrowdPleasureId.HeroHurt:
                break;

            default:
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerUp();
                LastTimeCrowdWasPleased = Time.time;
                break;
        }        

        // Clamp before the drop and threshold checks so they see favor within 0..100.
        CrowndFavor = Mathf.Clamp( CrowndFavor, MinCrowndFavor, MaxCrowndFavor );
        

        // Once the hero has used the ultimate, favor still changes but no drops or threshold
        // bonuses happen.
        if (InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().UsedUltimate == true)
        {
            return;
        }

        // RollForDrop(chance, maxItems) gives a 1 in chance roll to drop 1..maxItems items, e.g. a
        // double kill drops 1 or 2 items half the time; alwaysDrop false lets DropItemInArena skip
        // when only two gladiators remain.
        switch (id)
        {
            case CrowdPleasureId.Kill:
                RollForDrop( 12, 1, false );
                break;
            case CrowdPleasureId.BackstabKill:
                RollForDrop( 3, 1, false );
                break;
            case CrowdPleasureId.HeroDoubleKill:
                RollForDrop( 2, 2, false );
                break;
            case CrowdPleasureId.HeroTripleKillAndAbove:
                RollForDrop( 1, 3, false );
                break;
            case CrowdPleasureId.Decapitation:
                RollForDrop( 5, 1, false );
                break;
        }

        // Threshold bonuses only apply in a campaign; several thresholds crossed by one change
        // each fire in this loop.
        if(PlayerProfile.Instance.ActiveCampaign != null)
        {
            for (int i = 0; i < FavorPercentToTriggerCrowdBonus.Length; i ++)
            {
                if(FavorBonusForCrowdTriggered[i] == false && CrowndFavor >= FavorPercentToTriggerCrowdBonus[i])
                {
                    FavorBonusForCrowdTriggered[i] = true;

                    // Each newly crossed threshold drops one item with a 50% chance; the last
                    // threshold always drops three.
                    if((UnityEngine.Random.Range(0, 2) == 0) || i == FavorPercentToTriggerCrowdBonus.Length-1)
                    {
                        DropItemInArena( false );
                        if(i == FavorPercentToTriggerCrowdBonus.Length-1)
                        {
                            DropItemInArena( false );
                            DropItemInArena( false );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Throws maxStones stones at random gladiators, 0.05 to 0.2 seconds apart.
    /// </summary>
    IEnumerator ThrowStonesInSequence(int maxStones)
    {
        for(int i = 0; i < maxStones; i ++)
        {
            ThrowStone();
            yield return new WaitForSeconds(Random.Range(0.05f, 0.2f));
        }
    }

    /// <summary>
    /// The reaction band is chosen from favor before crowdFavorToLose is spent. Example: favor 75
    /// and a cost of 20 triggers the 70+ band, then leaves favor at 55. Always returns true.
    /// </summary>
    public bool TauntTheCrowd(int crowdFavorToLose)
    {
        // High band: 2 to 4 guaranteed items and 4 to 6 stones at gladiators; a statue always at
        // 90 or more, otherwise with a 1 in 4 chance.
        if(CrowndFavor >= 70)
        {
            RollForDrop( 0, Random.Range( 2, 5 ), true );
            StartCoroutine( ThrowStonesInSequence( Random.Range( 4, 7 ) ) );
            SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerUp();


            if (CrowndFavor >= 90)
            {
                DropStatue();                
            }
            else
            {
                if (UnityEngine.Random.Range( 0, 4 ) == 0)
                {
                    DropStatue();
                }
            }
        }
        else if(CrowndFavor >= MinimumCrowdFavorForUltimate)
        {
            // Middle band (30 up to 70): 1 in 4 the crowd turns, with a 1 in 3 stone at the hero
            // or else a 1 in 8 statue; otherwise a cheer, 1 to 3 guaranteed items and a 1 in 10
            // volley of five stones.
            if (UnityEngine.Random.Range( 0, 4 ) == 0)
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerDown();
                if(UnityEngine.Random.Range( 0, 3 ) == 0)
                {
                    ThrowStone( InputManager.Instance.MyActiveCharacter.GetComponent<Creature>() );
                }
                else
                {
                    if (UnityEngine.Random.Range( 0, 8 ) == 0)
                    {
                        DropStatue();
                    }
                }                
            }
            else
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerUp();
                RollForDrop( 0, Random.Range( 1, 4 ), true );

                if(UnityEngine.Random.Range(0, 10) == 0)
                {
                    StartCoroutine( ThrowStonesInSequence( 5 ) );
                }
            }
        }
        else
        {
            // Low band: 1 in 5 a cheer and one item; otherwise one stone at the hero and a 1 in 3
            // chance of a second.
            if (UnityEngine.Random.Range(0, 5) == 0)
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerUp();
                RollForDrop(0, 1, true);
            }
            else
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerDown();
                ThrowStone(InputManager.Instance.MyActiveCharacter.GetComponent<Creature>());
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    ThrowStone(InputManager.Instance.MyActiveCharacter.GetComponent<Creature>());
                }
            }
        }        

        // Spend the cost after the reaction; the clamp keeps favor at or above 0 even when the
        // cost exceeds it.
        CrowndFavor -= crowdFavorToLose;
        CrowndFavor = Mathf.Clamp(CrowndFavor, MinCrowndFavor, MaxCrowndFavor);

        return true;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes the max and returns min when min equals max, so
    /// maxChance 0 or 1 always passes; the item count is then 1..maxItems.
    /// </summary>
    void RollForDrop( int maxChance, int maxItems, bool alwaysDrop )
    {
        if (UnityEngine.Random.Range(0, maxChance) == 0)
        {
            int ItemToDrop = UnityEngine.Random.Range(1, maxItems + 1);
            for(int i = 0; i < ItemToDrop; i ++)
            {
                DropItemInArena( alwaysDrop );
            }
        }
    }

    public bool HasEnoughFavorToThrowStones()
    {        
        if(CrowndFavor >= MinCrowndFavor)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The ultimate needs at least 30 favor; the same limit separates TauntTheCrowd's low and
    /// middle bands.
    /// </summary>
    public bool HasEnoughFavorToCallGods()
    {
        if (CrowndFavor >= MinimumCrowdFavorForUltimate)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no target, requires an active AI manager with living gladiators and picks a random
    /// non-animal gladiator; if none is found, no stone leaves the pool.
    /// </summary>
    void ThrowStone(Creature target = null)
    {
        if (target != null || (GameAIManager.Instance.gameObject.activeInHierarchy && GameAIManager.Instance.AliveGladiators.Count > 0))
        {
            if (StonePool.Count > 0)
            {
                if(target == null)
                {
                    target = GameAIManager.Instance.GetRandomGladiatorThatIsNotAnimal();
                }

                if(target != null)
                {
                    // Take the last pooled stone, launch it from a random crowd origin under the
                    // ground items root, and let StoneThrow fly it to the target.
                    GameObject StoneGo = StonePool[StonePool.Count - 1];
                    StonePool.RemoveAt( StonePool.Count - 1 );
                    StoneGo.SetActive( true );
                    AudioManager.Instance.PlaySfx( ThrowWindFx[UnityEngine.Random.Range( 0, ThrowWindFx.Length )] );
                    GameObject UssedOriginObject = ZoneManager.Instance.CrowdThrowItemsToArenaFrom[UnityEngine.Random.Range( 0, ZoneManager.Instance.CrowdThrowItemsToArenaFrom.Length )];
                    StoneGo.transform.SetParent( ZoneManager.Instance.GroundItemsRoot.transform );
                    StoneGo.transform.position = UssedOriginObject.transform.position;
                    StoneGo.GetComponent<StoneThrow>().Throw( target );
                }
            }
        }
    }

    void Update()
    {
        // The automatic stone timer only runs while favor allows, the crowd is available and the
        // server is in Playing; otherwise the countdown pauses where it is.
        if(HasEnoughFavorToThrowStones() && SingletonMonoBehaviour<UIUltimate>.Instance.IsCrowdAvailable() && GameServer.Instance != null && GameServer.Instance.State == GameServer.StateId.Playing)
        {           
            if(TimeToNextStoneThrow != null)
            {
                TimeToNextStoneThrow -= Time.deltaTime;
                if(TimeToNextStoneThrow.Value <= 0)
                {
                    // Clearing the timer makes the next qualifying frame roll a fresh delay.
                    TimeToNextStoneThrow = null;
                    ThrowStone();
                }
            }
            else
            {
                // New delay: the TheChosenOne amulet in a campaign uses the amulet range from
                // AmuletStoreBuilding, otherwise 25 to 40 seconds.
                if(PlayerProfile.Instance.ActiveCampaign != null )
                {
                    if (PlayerProfile.Instance.ActiveCampaign.IsAmuletActive( ArtifactAmuletOfEgyptId.TheChosenOne ) )
                    {
                        Vector2 AmuletTimes = AmuletStoreBuilding.GetTimesToThrowStonesAmulet();
                        TimeToNextStoneThrow = UnityEngine.Random.Range( AmuletTimes.x, AmuletTimes.y );
                    }
                    else
                    {
                        TimeToNextStoneThrow = UnityEngine.Random.Range( MinTimeToThrowNextStone, MaxTimeToThrowNextStone );
                    }
                }
                else
                {
                    TimeToNextStoneThrow = UnityEngine.Random.Range(MinTimeToThrowNextStone, MaxTimeToThrowNextStone);
                }
            }
        }
        

        // The ultimate countdown runs whether or not the stone timer conditions hold.
        if (IsUltimateActiveTimer != null)
        {
            IsUltimateActiveTimer -= Time.deltaTime;

            // On expiry the pleased time restarts and this frame skips updating
            // CrowndFavorUpdater.
            if (IsUltimateActiveTimer <= 0)
            {
                IsUltimateActiveTimer = null;
                LastTimeCrowdWasPleased = Time.time;                
                return;
            }

            // Remaining fraction on the favor scale, e.g. 5 of 10 seconds left gives 50.
            CrowndFavorUpdater = (IsUltimateActiveTimer.Value / UltimateMaxTime) * MaxCrowndFavor;
        }
        else
        {
            // Frame-rate-scaled exponential approach toward CrowndFavor.
            CrowndFavorUpdater =  Mathf.Lerp(CrowndFavorUpdater, CrowndFavor, 2 * Time.deltaTime); 
        }
    }


    /// <summary>
    /// Throws a statue from a random crowd origin; origin 0 sends it rightward, any other origin
    /// leftward.
    /// </summary>
    public void DropStatue()
    {

        Vector2 RandomWayPoint = ZoneManager.Instance.GetRandomWaypoint(InputManager.Instance.MyActiveCharacter.GetComponent<Creature>(), 0, float.MaxValue).transform.position;

        GameObject UssedOriginObject = ZoneManager.Instance.CrowdThrowItemsToArenaFrom[UnityEngine.Random.Range(0, ZoneManager.Instance.CrowdThrowItemsToArenaFrom.Length)];
        StartCoroutine(ThrowObject(UssedOriginObject, UssedOriginObject == ZoneManager.Instance.CrowdThrowItemsToArenaFrom[0] ? CreatureForwardDirectionId.Right : CreatureForwardDirectionId.Left, true));   
    }

    /// <summary>
    /// When alwaysDrop is false the drop is skipped while only two gladiators remain; otherwise
    /// throws a random non-statue item the same way as DropStatue.
    /// </summary>
    public void DropItemInArena(bool alwaysDrop = true)
    {
        if(!alwaysDrop)
        {
            if(ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().IsOnLast2GladiatorsInGame() == true)
            {
                return;
            }
        }

        Vector2 RandomWayPoint = ZoneManager.Instance.GetRandomWaypoint( InputManager.Instance.MyActiveCharacter.GetComponent<Creature>(), 0, float.MaxValue ).transform.position;

        GameObject UssedOriginObject = ZoneManager.Instance.CrowdThrowItemsToArenaFrom[ UnityEngine.Random.Range( 0, ZoneManager.Instance.CrowdThrowItemsToArenaFrom.Length )];
        StartCoroutine( ThrowObject( UssedOriginObject, UssedOriginObject == ZoneManager.Instance.CrowdThrowItemsToArenaFrom[ 0 ] ? CreatureForwardDirectionId.Right : CreatureForwardDirectionId.Left, false ) );       
    }

    /// <summary>
    /// All setup runs before the single yield, so the item is launched during the StartCoroutine
    /// call itself.
    /// </summary>
    IEnumerator ThrowObject(GameObject from, CreatureForwardDirectionId direction, bool isStatue)
    {
        GameObject ThrowItem = GameObject.Instantiate( ItemsToThrow[UnityEngine.Random.Range(0, ItemsToThrow.Length)] );
        AudioManager.Instance.PlaySfx( ThrowWindFx[UnityEngine.Random.Range( 0, ThrowWindFx.Length )] );

        // Weighted pick list: campaign throws are 3/9 apple, 1/9 cabbage, 5/9 gold bag; outside a
        // campaign 7/8 apple, 1/8 cabbage.
        List<ArenaItemToThrowId> AllItems = new List<ArenaItemToThrowId>();
        if (isStatue)
        {
            AllItems.Add(ArenaItemToThrowId.ZeusStatue);
        }
        else
        {
            AllItems.Add( ArenaItemToThrowId.Apple );
            AllItems.Add( ArenaItemToThrowId.Apple );
            AllItems.Add( ArenaItemToThrowId.Apple );
            AllItems.Add( ArenaItemToThrowId.Cabbage );
            if ( PlayerProfile.Instance.ActiveCampaign != null )
            {
                AllItems.Add( ArenaItemToThrowId.GoldBag );
                AllItems.Add( ArenaItemToThrowId.GoldBag );
                AllItems.Add( ArenaItemToThrowId.GoldBag );
                AllItems.Add( ArenaItemToThrowId.GoldBag );
                AllItems.Add( ArenaItemToThrowId.GoldBag );
                // Gold is Helper.Percent of the match reward with 4, 5 or 6, set on every campaign
                // throw before the item type is picked.
                ThrowItem.GetComponent<GoldBagLoot>().Gold = Helper.Percent( ArenaBattleGenerator.Instance.ActiveMatch.DenariiReward, Random.Range(4,7) );

            }
            else
            {
                AllItems.Add( ArenaItemToThrowId.Apple );
                AllItems.Add( ArenaItemToThrowId.Apple );
                AllItems.Add( ArenaItemToThrowId.Apple );
                AllItems.Add( ArenaItemToThrowId.Apple );
            }
        }

        ArenaItemToThrowId ItemoToUse = AllItems[Random.Range(0, AllItems.Count)];

        // Every ItemsToThrow prefab must carry GoldBagLoot, which receives the type, origin and
        // direction and then starts the throw.
        ThrowItem.GetComponent<GoldBagLoot>().SetItemType(ItemoToUse);

        ThrowItem.transform.SetParent( ZoneManager.Instance.GroundItemsRoot.transform );
        ThrowItem.transform.position = from.transform.position;
        
        ThrowItem.GetComponent<GoldBagLoot>().ForwardDirection = direction;
        ThrowItem.GetComponent<GoldBagLoot>().IgnoreCollisions();
        ThrowItem.GetComponent<GoldBagLoot>().Play();

        yield return null;
        
    }
}
