/*
 * Runs a wave-based arena match: when the scene's actors are initialized it pre-spawns every
 * gladiator of every wave off-screen and inactive, then releases them wave by wave and counts
 * kills to decide when a wave, and the match, is over. GladiatorPool holds one entry per wave and
 * is indexed by the same Wave counter that selects the match's wave data, so the pools must be
 * built before BeginCountdownToNextWave, Update or ReleaseManualWave use them.
 * BeginCountdownToNextWave resets the per-wave counters and starts a pause. Update then sends
 * fighters out of the pool one by one at random intervals, DelayShowWave releases a formation
 * group in one go, and ReleaseManualWave sends manual groups on request. OnAfterDeath counts each
 * pooled non-allied death, advances Wave once the wave's kill target is met, and either starts the
 * next wave or hands off to tournament handling. TotalGoldEearned and TotalExperienceEarned turn
 * the final kill tally into rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
public class GladiatorWaveManagerTrigger : BaseTrigger
{
    /// <summary>
    /// Entrance points. A pinned exit uses index 0 for Right and index 1 for Left, while fighters
    /// without a pinned exit rotate through all of them.
    /// </summary>
    public GladiatorWaveEntranceTrigger[] WaveEntrances;
    /// <summary>
    /// One pool per match wave, appended in wave order during scene initialization, so
    /// GladiatorPool[Wave] lines up with ActiveMatch.Waves[Wave].
    /// </summary>
    List<GladiatorWaveManagerTrigger.GladiatorPoolData> GladiatorPool = new List<GladiatorWaveManagerTrigger.GladiatorPoolData>();
    List<GladiatorWaveEntranceTrigger> NextWaveEntranceTriggers = new List<GladiatorWaveEntranceTrigger>();
    /// <summary>
    /// Fighters whose faction resolves to this one are pooled and spawned but left out of both kill
    /// targets, and OnAfterDeath returns early for deaths in this faction.
    /// </summary>
    public FactionData AlliesFaction;
    /// <summary>
    /// Enemy faction given to any entry that has no override and no neutral template.
    /// </summary>
    public FactionData FactionRef;
    public GameObject[] GladiatorPrefabs;
    /// <summary>
    /// Pooled, non-allied deaths in the current wave. BeginCountdownToNextWave resets it, and it is
    /// compared against TotalGladiatorsToFightForThisWave.
    /// </summary>
    public int GladiatorsDied;
    /// <summary>
    /// Zero-based index of the current wave. Once it reaches ActiveMatch.Waves.Count, the match
    /// counts as finished.
    /// </summary>
    public int Wave;
    /// <summary>
    /// Update sends fighters one at a time until GladiatorsSpawnedThisWave reaches
    /// MaxGladiatorsToBeSpawnedThisWave. The kill target is TotalGladiatorsToFightForThisWave,
    /// which can differ from the cap because it adds formation and manual fighters and drops
    /// allies.
    /// </summary>
    private int GladiatorsSpawnedThisWave;
    private int TotalGladiatorsToFightForThisWave;
    private int MaxGladiatorsToBeSpawnedThisWave;
    /// <summary>
    /// Time.time at or after which Update may send the next fighter.
    /// </summary>
    private float NextSpawnTime;
    public float StartSpawnTime;
    private int NextEntranceToUseIndex;
    public GameObject GoldOnGladiatorDeathPrefab;
    /// <summary>
    /// Countdown before the first fighter of a wave is sent; null means no pause is running. Only
    /// Update decrements it, and only while a server with players exists.
    /// </summary>
    private float? WavePauseTimer;
    private float MaxWavePauseTime = 3f;
    /// <summary>
    /// Pooled non-allied kills over the whole match. Nothing here resets it, and it is the
    /// numerator of the loss rewards.
    /// </summary>
    public int Stats_GladiatorsKilled;
    /// <summary>
    /// Non-allied fighters across every wave of the match, counted while the pools are built.
    /// </summary>
    public int TotalGladiatorsToFight;
    public const float MinimumWaitTimeForNextGladiatorSpawn = 0.6f;
    public const float MaximumWaitTimeForNextGladiatorSpawn = 1.1f;
    /// <summary>
    /// Spawn interval bounds in effect for the current wave, as chosen by SetWaveTimerSpawn.
    /// </summary>
    public float MinimumWaitTimeForNextGladiatorSpawnValue;
    public float MaximumWaitTimeForNextGladiatorSpawnValue;
    /// <summary>
    /// Added to the match's denarii reward before any scaling in TotalGoldEearned.
    /// </summary>
    public int ExtraGoldEarnedDuringArena;
    protected override void Start()
    {
        base.Start();
    }
    private void SetWaveTimerSpawn()
    {
        // Starting from the defaults of 0.6 to 1.1 seconds means a wave without overrides doesn't
        // inherit an earlier wave's custom interval.
        this.MinimumWaitTimeForNextGladiatorSpawnValue = MinimumWaitTimeForNextGladiatorSpawn;
        this.MaximumWaitTimeForNextGladiatorSpawnValue = MaximumWaitTimeForNextGladiatorSpawn;
        // A match-wide override applies only when both bounds are non-zero; if either is zero, the
        // defaults stay.
        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMaximumWaitTimeForNextGladiatorSpawn != 0f && SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMinimumWaitTimeForNextGladiatorSpawn != 0f)
        {
            this.MinimumWaitTimeForNextGladiatorSpawnValue = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMinimumWaitTimeForNextGladiatorSpawn;
            this.MaximumWaitTimeForNextGladiatorSpawnValue = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMaximumWaitTimeForNextGladiatorSpawn;
        }
        // This check runs after the match override, so a wave's own pair wins when both are set.
        // Wave must be a valid wave index here.
        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[this.Wave].CustomMinimumWaitTimeForNextGladiatorSpawn != 0f && SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[this.Wave].CustomMaximumWaitTimeForNextGladiatorSpawn != 0f)
        {
            this.MinimumWaitTimeForNextGladiatorSpawnValue = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[this.Wave].CustomMinimumWaitTimeForNextGladiatorSpawn;
            this.MaximumWaitTimeForNextGladiatorSpawnValue = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[this.Wave].CustomMaximumWaitTimeForNextGladiatorSpawn;
        }
    }
    /// <summary>
    /// A loss scales the reward by the share of match fighters killed and then halves it. Example:
    /// a reward of 200 with 20 extra and 15 of 30 killed gives 220 × 0.5 = 110, halved to 55,
    /// before any amulet bonus.
    /// </summary>
    public int TotalGoldEearned(bool wasVictorious)
    {
        if (wasVictorious)
        {
            var originalGold = (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.DenariiReward + ExtraGoldEarnedDuringArena);
            var ret = originalGold;
            // On a win the amulet bonus is a percentage of the full total, added on top of it.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
            {
                ret += originalGold.Percent(AmuletStoreBuilding.GetExtraGoldForAmulet());
            }
            return ret; //On Victory, you get 100% of gold promised
        }
        else
        {
            // The float cast keeps the kill ratio fractional; plain integer division would floor
            // any partial run to zero.
            var percentEarned = (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.DenariiReward + ExtraGoldEarnedDuringArena) * ((float)this.Stats_GladiatorsKilled / this.TotalGladiatorsToFight);
            var ret = percentEarned.Percent(50); //On loss, you get 50% of gold promised
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
            {
                // On a loss the amulet percentage is taken from the already halved amount.
                ret += ret.Percent(AmuletStoreBuilding.GetExtraGoldForAmulet());
            }

            // The cast truncates toward zero, dropping any fraction of a denarius.
            return (int)ret;
        }
    }
    public int TotalExperienceEarned(bool wasVictorious)
    {
        if (wasVictorious)
        {
            return SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.ExperienceReward; //On Victory, you get 100% of exp promised
        }
        else
        {
            // This uses the same kill-share scaling as the gold loss path. For example, 300
            // experience with 10 of 40 killed gives 75, which is halved to 37.5 and truncated to
            // 37.
            var percentEarned = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.ExperienceReward * ((float)this.Stats_GladiatorsKilled / this.TotalGladiatorsToFight);
            return (int)percentEarned.Percent(50); //On loss, you get 50% of exp promised
        }
    }

    public bool IsOnLast2GladiatorsInGame()
    {
        // Both conditions must hold: at most two of the wave's kill target left, and Wave at or
        // past the last index. For example, a final-wave target of 12 with 10 died leaves 2 and
        // returns true.
        if (this.TotalGladiatorsToFightForThisWave - this.GladiatorsDied <= 2 && this.Wave >= SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count - 1)
        {
            return true;
        }
        return false;
    }
    private bool AreAllGladiatorsDead()
    {
        // The >= comparison means deaths beyond the target still count as all dead, for example
        // after ManuallyEndBattle sets GladiatorsDied to the match total.
        if (this.GladiatorsDied >= this.TotalGladiatorsToFightForThisWave)
        {
            return true;
        }
        return false;
    }
    public bool IsGameFinished()
    {
        // This becomes true once Wave has moved past the last wave index, either through the final
        // kill in OnAfterDeath or through ManuallyEndBattle.
        if (this.Wave >= SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count)
        {
            return true;
        }
        return false;
    }
    public void ManuallyEndBattle()
    {
        // Moving Wave past the end makes IsGameFinished true, which also stops
        // ReleaseManualWaveRoutine.
        this.Wave = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count;
        // The match total is at least any single wave's non-allied target, since both are counted
        // through FactionFor over the same entries, so AreAllGladiatorsDead holds afterwards.
        this.GladiatorsDied = this.TotalGladiatorsToFight;
        // No fighter of the ended wave is sent in any more.
        this.MaxGladiatorsToBeSpawnedThisWave = this.GladiatorsSpawnedThisWave;
    }
    protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
    {
        base.OnEventTriggered(eventId, eventArgs);
        // Every wave's pool is built here, once, when the scene's actors exist. Each fighter is
        // created at x = -10000, deactivated, and later only moved and reactivated.
        if (eventId == GameServerObjectEventId.OnActorForSceneInitialized)
        {
            // Each iteration appends exactly one GladiatorPoolData before indexing it, which keeps
            // GladiatorPool[waveIndex] aligned with Waves[waveIndex].
            for (int waveIndex = 0; waveIndex < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count; waveIndex++)
            {
                this.GladiatorPool.Add(new GladiatorWaveManagerTrigger.GladiatorPoolData());
                ArenaBattleGenerator.MatchGenerationData.WaveData waveData = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[waveIndex];
                // Main entries go into the Wave list with one object per copy. For example, an
                // entry with MaxGladiatorsToSpawnThisWave of 3 makes three objects and three exit
                // slots.
                for (int entryIndex = 0; entryIndex < waveData.GladiatorsToAppearThisWave.Count; entryIndex++)
                {
                    ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave gladiatorDataPerWave = waveData.GladiatorsToAppearThisWave[entryIndex];
                    for (int copyIndex = 0; copyIndex < gladiatorDataPerWave.MaxGladiatorsToSpawnThisWave; copyIndex++)
                    {
                        // The template id must name an asset under Resources/Gladiators; FactionFor
                        // also searches it for "NeutralGladiator".
                        GladiatorTemplateData gladiatorTemplateData = Resources.Load<GladiatorTemplateData>("Gladiators/" + gladiatorDataPerWave.GladiatorTemplateId);

	                    var myFactionToUse = this.FactionFor(gladiatorDataPerWave);
	                    GameObject gameObject = SpawnGladiatorTrigger.Spawn(gladiatorTemplateData, new Vector3(-10000f, 0f, 0f), gladiatorTemplateData.Tactics, myFactionToUse);
                        this.GladiatorPool[waveIndex].Wave.Add(gameObject);
                        // ExitPerGladiator is kept parallel to the Wave list so that
                        // SpawnGladiatorFromPool can read a fighter's exit by the same index.
                        this.GladiatorPool[waveIndex].ExitPerGladiator.Add(gladiatorDataPerWave.PreferExit);
                        gameObject.SetActive(false);
                        // The suffix records the wave, entry and copy indices. Entry indices
                        // restart for group teams, so names from the two lists can repeat.
                        gameObject.name = gameObject.name + " = " + waveIndex.ToString() + "," + entryIndex.ToString() + ", " + copyIndex.ToString();
                        // Allied fighters are pooled like any other but are kept out of the match
                        // total.
                        if (myFactionToUse != this.AlliesFaction)
                        {
                            this.TotalGladiatorsToFight++;
                        }
                    }
                }
                // Group teams share the Wave list with the main entries, so Update sends them out
                // individually too.
                for (int groupTeamIndex = 0; groupTeamIndex < waveData.GroupTeams.Count; groupTeamIndex++)
                {
                    ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave groupTeam = waveData.GroupTeams[groupTeamIndex];
                    for (int copyIndex = 0; copyIndex < groupTeam.MaxGladiatorsToSpawnThisWave; copyIndex++)
                    {
                        GladiatorTemplateData gladiatorTemplateData = Resources.Load<GladiatorTemplateData>("Gladiators/" + groupTeam.GladiatorTemplateId);

	                    var myFactionToUse = this.FactionFor(groupTeam);
	                    GameObject gameObject = SpawnGladiatorTrigger.Spawn(gladiatorTemplateData, new Vector3(-10000f, 0f, 0f), gladiatorTemplateData.Tactics, myFactionToUse);
                        this.GladiatorPool[waveIndex].Wave.Add(gameObject);
                        this.GladiatorPool[waveIndex].ExitPerGladiator.Add(groupTeam.PreferExit);
                        gameObject.SetActive(false);
                        gameObject.name = gameObject.name + " = " + waveIndex.ToString() + "," + groupTeamIndex.ToString() + ", " + copyIndex.ToString();
                        if (myFactionToUse != this.AlliesFaction)
                        {
                            this.TotalGladiatorsToFight++;
                        }
                    }
                }
                // Formation fighters get their own list for DelayShowWave. Their exits are still
                // appended to ExitPerGladiator, but only after every Wave entry's exit, so Wave
                // indices still match the first exit slots.
                for (int formationIndex = 0; formationIndex < waveData.Formation.Count; formationIndex++)
                {
                    ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave formationEntry = waveData.Formation[formationIndex];
                    for (int copyIndex = 0; copyIndex < formationEntry.MaxGladiatorsToSpawnThisWave; copyIndex++)
                    {
                        GladiatorTemplateData gladiatorTemplateData = Resources.Load<GladiatorTemplateData>("Gladiators/" + formationEntry.GladiatorTemplateId);

	                    var myFactionToUse = this.FactionFor(formationEntry);
	                    GameObject gameObject = SpawnGladiatorTrigger.Spawn(gladiatorTemplateData, new Vector3(-10000f, 0f, 0f), gladiatorTemplateData.Tactics, myFactionToUse);
                        this.GladiatorPool[waveIndex].Formation.Add(gameObject);
                        this.GladiatorPool[waveIndex].ExitPerGladiator.Add(formationEntry.PreferExit);
                        gameObject.SetActive(false);
                        if (myFactionToUse != this.AlliesFaction)
                        {
                            this.TotalGladiatorsToFight++;
                        }
                    }
                }
                // Manual waves get one list per manual group, sized from the wave data, each with
                // a parallel exit list.
                this.GladiatorPool[waveIndex].ManualWaves = new List<GameObject>[waveData.ManualWaves.Count];
                this.GladiatorPool[waveIndex].ExitPerGladiatorManualWave = new List<ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID>[waveData.ManualWaves.Count];
                for (int manualWaveIndex = 0; manualWaveIndex < waveData.ManualWaves.Count; manualWaveIndex++)
                {
                    ArenaBattleGenerator.MatchGenerationData.ManualWaveData manualWaveData = waveData.ManualWaves[manualWaveIndex];
                    this.GladiatorPool[waveIndex].ManualWaves[manualWaveIndex] = new List<GameObject>();
                    this.GladiatorPool[waveIndex].ExitPerGladiatorManualWave[manualWaveIndex] = new List<ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID>();
                    for (int entryIndex = 0; entryIndex < manualWaveData.GladiatorsToAppearThisWave.Count; entryIndex++)
                    {
                        ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave manualEntry = manualWaveData.GladiatorsToAppearThisWave[entryIndex];
                        for (int copyIndex = 0; copyIndex < manualEntry.MaxGladiatorsToSpawnThisWave; copyIndex++)
                        {
                            GladiatorTemplateData gladiatorTemplateData = Resources.Load<GladiatorTemplateData>("Gladiators/" + manualEntry.GladiatorTemplateId);

	                        var myFactionToUse = this.FactionFor(manualEntry);
	                        GameObject gameObject = SpawnGladiatorTrigger.Spawn(gladiatorTemplateData, new Vector3(-10000f, 0f, 0f), gladiatorTemplateData.Tactics, myFactionToUse);
                            this.GladiatorPool[waveIndex].ManualWaves[manualWaveIndex].Add(gameObject);
                            this.GladiatorPool[waveIndex].ExitPerGladiatorManualWave[manualWaveIndex].Add(manualEntry.PreferExit);
                            gameObject.SetActive(false);
                            if (myFactionToUse != this.AlliesFaction)
                            {
                                this.TotalGladiatorsToFight++;
                            }
                        }
                    }
                }
            }
            // Deaths are watched only after every pool exists, since OnAfterDeath scans the pools.
            SingletonMonoBehaviour<ZoneManager>.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnAfterDeath, new OnEvenTriggeredDelegate(this.OnAfterDeath));
            // Wave is zero-based, so the panel shows it plus one.
            SingletonMonoBehaviour<UIGame>.Instance.SetWaveInfoOnTopRightPanel(this.Wave + 1, SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count);
        }
    }
    public void BeginCountdownToNextWave()
    {
        // This runs first so that Update and the manual routine use this wave's interval.
        this.SetWaveTimerSpawn();
        // This picks a random starting entrance for fighters without a pinned exit; from here the
        // index advances round-robin.
        NextEntranceToUseIndex = RandomNumber.Range(0, this.WaveEntrances.Length);
        // Only the per-wave counters restart; Stats_GladiatorsKilled and TotalGladiatorsToFight
        // are match-wide and are left alone.
        this.GladiatorsDied = 0;
        this.GladiatorsSpawnedThisWave = 0;
        this.TotalGladiatorsToFightForThisWave = 0;
        this.MaxGladiatorsToBeSpawnedThisWave = 0;
        // The spawn cap counts every copy of a main entry, allies included, because all of them
        // sit in the Wave list; the kill target counts only non-allied copies.
        for (int i = 0; i < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].GladiatorsToAppearThisWave.Count; i++)
        {
            var gladiatorData = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].GladiatorsToAppearThisWave[i];
            this.MaxGladiatorsToBeSpawnedThisWave += gladiatorData.MaxGladiatorsToSpawnThisWave;
            if (this.FactionFor(gladiatorData) != this.AlliesFaction) //This should be an "ALLIES" faction and should not count towards the wave size
            {
                this.TotalGladiatorsToFightForThisWave += gladiatorData.MaxGladiatorsToSpawnThisWave;
            }
        }

        // Manual-wave fighters add to the kill target but not to the spawn cap, since
        // ReleaseManualWave sends them rather than Update.
        for (int i = 0; i < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].ManualWaves.Count; i++)
        {
            foreach (var gladiatorData in SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].ManualWaves[i].GladiatorsToAppearThisWave)
            {
                if (this.FactionFor(gladiatorData) != this.AlliesFaction) //This should be an "ALLIES" faction and should not count towards the wave size
                {
                    this.TotalGladiatorsToFightForThisWave += gladiatorData.MaxGladiatorsToSpawnThisWave;
                }
            }
        }
        // Group teams count toward both the cap and the target, matching their place in the Wave
        // list.
        for (int k = 0; k < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].GroupTeams.Count; k++)
        {
            this.MaxGladiatorsToBeSpawnedThisWave += SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].GroupTeams[k].MaxGladiatorsToSpawnThisWave;
            if (this.FactionFor(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].GroupTeams[k]) != this.AlliesFaction) //This should be an "ALLIES" faction and should not count towards the wave size
            {
                this.TotalGladiatorsToFightForThisWave += SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].GroupTeams[k].MaxGladiatorsToSpawnThisWave;
            }
        }
        // Formation fighters count toward the kill target unless allied. They are not added to
        // the spawn cap, because DelayShowWave releases them all at once.
        for (int l = 0; l < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].Formation.Count; l++)
        {
            var gladiatorData = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].Formation[l];
            if (this.FactionFor(gladiatorData) != this.AlliesFaction)
            {
                TotalGladiatorsToFightForThisWave += gladiatorData.MaxGladiatorsToSpawnThisWave;
            }
        }

        // Example: 5 main enemies plus 2 main allies, 3 group enemies, 4 formation and 2 manual
        // gives a spawn cap of 10 and a kill target of 14. Update counts this pause down for 3
        // seconds before sending its first fighter.
        this.WavePauseTimer = new float?(this.MaxWavePauseTime);
        base.StartCoroutine(this.DelayShowWave());
    }

    /// <summary>
    /// The faction an entry's fighters are spawned in: the per-entry override first, then allies
    /// for "NeutralGladiator" templates, then the enemy faction. The pools and the wave's kill
    /// target both go by it.
    /// </summary>
    private FactionData FactionFor(ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave gladiatorData)
    {
        if (gladiatorData.OvverideFaction != null)
        {
            return gladiatorData.OvverideFaction;
        }
        if (gladiatorData.GladiatorTemplateId.Contains("NeutralGladiator"))
        {
            return this.AlliesFaction;
        }
        return this.FactionRef;
    }

    public void ReleaseManualWave(int manualWaveIndex)
    {
        // Running as a coroutine lets the manual group be released gradually rather than in one
        // frame.
        StartCoroutine(ReleaseManualWaveRoutine(manualWaveIndex));
    }
    private IEnumerator ReleaseManualWaveRoutine(int manualWaveIndex)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<ArenaAudioManager>.Instance.BossWave);

        // The count is the total number of copies declared for the group, which matches how many
        // objects were pooled for it.
        int count = 0;
        for (int k = 0; k < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].ManualWaves[manualWaveIndex].GladiatorsToAppearThisWave.Count; k++)
        {
            count += SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].ManualWaves[manualWaveIndex].GladiatorsToAppearThisWave[k].MaxGladiatorsToSpawnThisWave;
        }
        // A battle ended meanwhile (ManuallyEndBattle) sends no one more.
        while (count > 0 && !this.IsGameFinished())
        {
            // GladiatorPool[Wave] is read at every step, so whatever wave is current at that
            // moment is used. The IsGameFinished check keeps Wave from indexing past the last
            // pool.
            this.SpawnGladiatorFromPool(this.GladiatorPool[Wave].ManualWaves[manualWaveIndex], this.GladiatorPool[Wave].ExitPerGladiatorManualWave[manualWaveIndex]);
            count--;
            // This uses the same per-wave interval range as Update.
            yield return new WaitForSeconds(RandomNumber.Range(this.MinimumWaitTimeForNextGladiatorSpawnValue, this.MaximumWaitTimeForNextGladiatorSpawnValue));
        }
    }
    private IEnumerator DelayShowWave()
    {
        // The wait is 2.5 seconds, half a second short of WavePauseTimer, so the banner and the
        // formation come just before Update's first spawn.
        yield return new WaitForSeconds(this.MaxWavePauseTime - 0.5f);
        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].IsBossWave)
        {
            SingletonMonoBehaviour<UIGame>.Instance.ShowBoss(this.Wave);
        }
        SingletonMonoBehaviour<UIGame>.Instance.SetWaveInfoOnTopRightPanel(this.Wave + 1, SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count);
        // The remaining count is match-wide: kills so far against the whole match total.
        SingletonMonoBehaviour<UIGame>.Instance.SetGladiatorsRemaning(this.Stats_GladiatorsKilled, this.TotalGladiatorsToFight);
        SingletonMonoBehaviour<UIGame>.Instance.ShowWave(this.Wave + 1, SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count, this.MaxWavePauseTime);
        // IsFormationWave holds a formation id; None means the wave has no formation group to
        // release.
        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].IsFormationWave != BattleFormationId.None)
        {
            this.SpawnPoolWaveWitFormation(this.GladiatorPool[Wave].Formation, SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[Wave].IsFormationWave);
        }
        yield break;
    }
    private void SpawnNextWave()
    {
        // Setting the next spawn time to now lets the same Update call send the first fighter at
        // once, because it falls through to the spawn check.
        this.NextSpawnTime = Time.time;
    }
    private void Update()
    {
        // Nothing counts down or spawns without a game server and at least one player. Players[0]
        // is read later for the entrance distance check.
        if (SingletonMonoBehaviour<GameServer>.Instance == null)
        {
            return;
        }
        if (SingletonMonoBehaviour<GameServer>.Instance.Players.Count <= 0)
        {
            return;
        }
        // While a pause runs, the method returns every frame until the pause expires. On the frame
        // it expires, execution also reaches the spawn check.
        if (this.WavePauseTimer != null)
        {
            this.WavePauseTimer -= Time.deltaTime;
            if (this.WavePauseTimer <= 0f)
            {
                this.WavePauseTimer = null;
                this.SpawnNextWave();
            }
            else
            {
                return;
            }
        }
        var canSpawn = false;
        // At most one fighter is sent per frame, and only while the wave's spawn cap isn't
        // reached.
        if (this.GladiatorsSpawnedThisWave < this.MaxGladiatorsToBeSpawnedThisWave)
        {
            if (Time.time >= this.NextSpawnTime)
            {
                canSpawn = true;
                // This schedules the next spawn a random interval ahead, e.g. between 0.6 and 1.1
                // seconds with the default values.
                this.NextSpawnTime = Time.time + RandomNumber.Range(this.MinimumWaitTimeForNextGladiatorSpawnValue, this.MaximumWaitTimeForNextGladiatorSpawnValue);
            }
            if (canSpawn)
            {
                this.GladiatorsSpawnedThisWave++;
                this.SpawnGladiatorFromPool(this.GladiatorPool[Wave].Wave, this.GladiatorPool[Wave].ExitPerGladiator);
            }
        }
    }
    /// <summary>
    /// Picks a random inactive entry from the given pool, so a fighter that is still active is not
    /// picked; the pool needs at least one inactive entry. exitOrder is read at the same index,
    /// which is why the exit lists are kept parallel to the pools.
    /// </summary>
    private GameObject SpawnGladiatorFromPool(List<GameObject> pool, List<ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID> exitOrder)
    {
        List<int> inactiveIndices = new List<int>();
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeSelf)
            {
                inactiveIndices.Add(i);
            }
        }
        int index = inactiveIndices[RandomNumber.Range(0, inactiveIndices.Count)];
        GameObject gladiator = pool[index];
        ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID preferedExitID = exitOrder[index];
        string name = gladiator.GetComponent<AvatarData>().TemplateData.name;
        GladiatorWaveEntranceTrigger gladiatorWaveEntranceTrigger = null;
        // A pinned exit replaces the rotation: Left uses entrance 1 and Right uses entrance 0,
        // with no distance check.
        if (preferedExitID == ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID.Left)
        {
            gladiatorWaveEntranceTrigger = this.WaveEntrances[1];
        }
        else if (preferedExitID == ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID.Right)
        {
            gladiatorWaveEntranceTrigger = this.WaveEntrances[0];
        }
        else
        {
            // Fighters without a pinned exit take the next entrance in rotation, skipping any
            // whose position lies within 4 units of the first player's avatar in the XY plane.
            float minDistanceFromPlayer = 4f;
            do
            {
                gladiatorWaveEntranceTrigger = this.WaveEntrances[this.NextEntranceToUseIndex];
                this.NextEntranceToUseIndex++;
                if (this.NextEntranceToUseIndex >= this.WaveEntrances.Length)
                {
                    this.NextEntranceToUseIndex = 0;
                }

            } while (Vector2.Distance(gladiatorWaveEntranceTrigger.transform.position, SingletonMonoBehaviour<GameServer>.Instance.Players[0].MyAvatar.transform.position) <= minDistanceFromPlayer );
        }
        // The fighter appears at the entrance, and the AI manager is given the point to walk to
        // inside the arena.
        gladiator.transform.position = gladiatorWaveEntranceTrigger.transform.position;
        gladiator.SetActive(true);
        SingletonMonoBehaviour<GameAIManager>.Instance.OnGladiator_Spawned(gladiator, gladiatorWaveEntranceTrigger.PointToWalkToEnterArena.transform.position);
        // Boss fighters are bound to the UI health bar, but only when a campaign is active.
        if (gladiator.GetComponent<Creature>().Attributes.CreatureTypeId == CreatureType.Boss && SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null) //This is a boss, auto display HP bar
        {
            SingletonMonoBehaviour<UIGame>.Instance.CreatureBoundToHealthbar = gladiator;
        }
        return gladiator;
    }

    private void SpawnPoolWaveWitFormation(List<GameObject> pool, BattleFormationId inFormation)
    {
        // Only inactive formation members are gathered, so members that are already active are
        // left out of the release.
        List<Creature> creaturesToRelease = new List<Creature>();
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeSelf)
            {
                creaturesToRelease.Add(pool[i].GetComponent<Creature>());
            }
        }
        GladiatorWaveEntranceTrigger gladiatorWaveEntranceTrigger = null;
        var minDistanceFromPlayer = 4f;
        // This follows the same rotation and 4-unit distance rule as single spawns without a
        // pinned exit, but one entrance serves the whole group.
        do
        {
            gladiatorWaveEntranceTrigger = this.WaveEntrances[this.NextEntranceToUseIndex];
            this.NextEntranceToUseIndex++;
            if (this.NextEntranceToUseIndex >= this.WaveEntrances.Length)
            {
                this.NextEntranceToUseIndex = 0;
            }
        } while (Vector2.Distance(gladiatorWaveEntranceTrigger.transform.position, SingletonMonoBehaviour<GameServer>.Instance.Players[0].MyAvatar.transform.position) <= minDistanceFromPlayer);

    
        for (int j = 0; j < creaturesToRelease.Count; j++)
        {
            creaturesToRelease[j].transform.position = gladiatorWaveEntranceTrigger.transform.position;
            creaturesToRelease[j].gameObject.SetActive(true);          
        }
        // The AI manager receives the group and its formation id together, after every member is
        // placed and active.
        SingletonMonoBehaviour<GameAIManager>.Instance.OnGladiator_SpawnGroup(creaturesToRelease, gladiatorWaveEntranceTrigger.PointToWalkToEnterArena.transform.position, inFormation);
    }
    private void OnAfterDeath(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
    {
        // Allied deaths are dropped here: no AI notice, count, gold or wave progress.
        if (whoRaisedTheEvent.GetComponent<Avatar>().CreatureDataRef.FactionReference == AlliesFaction)
        {
            return;
        }
        // The AI manager is told before the pool check, so non-allied deaths outside the pools
        // reach it too.
        SingletonMonoBehaviour<GameAIManager>.Instance.OnGladiator_Death(whoRaisedTheEvent.gameObject);

        bool isPooledFighter = false;
        // Membership is checked across every wave's pools, not only the current one. Each break
        // leaves only the innermost loop, and once the flag is set it stays true.
        for (int waveIndex = 0; waveIndex < this.GladiatorPool.Count; waveIndex++)
        {
            for (int i = 0; i < this.GladiatorPool[waveIndex].Wave.Count; i++)
            {
                if (this.GladiatorPool[waveIndex].Wave[i] == whoRaisedTheEvent.gameObject)
                {
                    isPooledFighter = true;
                    break;
                }
            }
            for (int i = 0; i < this.GladiatorPool[waveIndex].Formation.Count; i++)
            {
                if (this.GladiatorPool[waveIndex].Formation[i] == whoRaisedTheEvent.gameObject)
                {
                    isPooledFighter = true;
                    break;
                }
            }
            for (int manualWaveIndex = 0; manualWaveIndex < this.GladiatorPool[waveIndex].ManualWaves.Length; manualWaveIndex++)
            {
                for (int i = 0; i < this.GladiatorPool[waveIndex].ManualWaves[manualWaveIndex].Count; i++)
                {
                    if (this.GladiatorPool[waveIndex].ManualWaves[manualWaveIndex][i] == whoRaisedTheEvent.gameObject)
                    {
                        isPooledFighter = true;
                        break;
                    }
                }
            }
        }


        if (isPooledFighter)
        {
            // Both counters rise together: the stat for the whole match, and GladiatorsDied for
            // the current wave's target.
            this.Stats_GladiatorsKilled++;
            this.GladiatorsDied++;
            // In a campaign every fighter killed drops a bag of gold where it fell.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                this.DropGoldBag(whoRaisedTheEvent.gameObject, false);
            }
            SingletonMonoBehaviour<UIGame>.Instance.SetGladiatorsRemaning(this.Stats_GladiatorsKilled, this.TotalGladiatorsToFight);
            // Waves advance only while the server is in the Playing state; a kill outside that
            // state is counted but moves no wave.
            if (SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.Playing && this.AreAllGladiatorsDead())
            {
                // Wave moves to the next index; a value equal to Waves.Count means the final wave
                // was just cleared.
                this.Wave++;
                if (this.Wave >= SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count)
                {
                    // A tournament win unlocks an achievement for the primary hero class, and
                    // other classes unlock none. Outside a tournament, nothing more happens here
                    // for a finished match.
                    if (SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>() != null)
                    {
                        if (TournamentManagerTrigger.PrimaryHeroClassId == TournamentManagerTrigger.GladiatorClassID.SwordAndShield)
                        {
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.TOURNAMENT_MURMILLO_WIN);
                        }
                        else if (TournamentManagerTrigger.PrimaryHeroClassId == TournamentManagerTrigger.GladiatorClassID.TridentAndNet)
                        {
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.TOURNAMENT_RETIARIUS_WIN);
                        }
                        else if (TournamentManagerTrigger.PrimaryHeroClassId == TournamentManagerTrigger.GladiatorClassID.Beastmaster)
                        {
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.TOURNAMENT_BESTIARIUS_WIN);
                        }
                    }
                }
                else if (SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>() != null)
                {
                    // In a tournament, this method shows the upgrade screen instead of calling
                    // BeginCountdownToNextWave.
                    SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.Show();
                    // Wave now equals the number of waves cleared, so 5 means five waves are done.
                    if (this.Wave == 5)
                    {
                        SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.TOURNAMENT_WAVE5);
                    }
                    if (this.Wave == 10)
                    {
                        SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.TOURNAMENT_WAVE10);
                    }
                }
                else
                {
                    // Outside tournaments, the next wave starts right away, resetting the counters
                    // and the pause.
                    this.BeginCountdownToNextWave();
                }
            }
        }
    }
    private void DropGoldBag(GameObject deadGladiator, bool recycleStage)
    {
        // Each bag holds a fixed 10 gold and drops half a unit above the dead fighter's position.
        GameObject goldBag = SingletonMonoBehaviour<ZoneManager>.Instance.CreateFromPrefab(this.GoldOnGladiatorDeathPrefab);
        goldBag.GetComponent<GoldBagLoot>().Gold = 10;
        goldBag.GetComponent<GoldBagLoot>().DropAt(deadGladiator.GetComponent<Creature>().Position + new Vector2(0f, 0.5f));
    }

    /// <summary>
    /// The waveIndex argument is an index into the pool. When doGladiatorBodies is true the fighters
    /// are hidden; when false only their lingering shield and blood effects are cleared.
    /// </summary>
    public void RemoveDeadBodies(int waveIndex, bool doGladiatorBodies)
    {
        // All three kinds of pool for the given wave get the same treatment: the Wave list,
        // Formation, and each manual group.
        for (int k = 0; k < this.GladiatorPool[waveIndex].Wave.Count; k++)
        { 
            if (doGladiatorBodies)
            {
                GladiatorPool[waveIndex].Wave[k].SetActive(false);
            }
            else
            {
                if (GladiatorPool[waveIndex].Wave[k].GetComponent<Creature>().ShieldWeaponDropFx != null)
                {
                    GladiatorPool[waveIndex].Wave[k].GetComponent<Creature>().ShieldWeaponDropFx.SetActive(false);
                }
                if (GladiatorPool[waveIndex].Wave[k].GetComponent<Creature>().BloodDropFxForever != null)
                {
                    VisualEffectsManagement.Instance.Recycle(GladiatorPool[waveIndex].Wave[k].GetComponent<Creature>().BloodDropFxForever);
                }
            }
                
        }
        for (int k = 0; k < this.GladiatorPool[waveIndex].Formation.Count; k++)
        {          
            if (doGladiatorBodies)
            {
                GladiatorPool[waveIndex].Formation[k].SetActive(false);
            }
            else
            {
                if (GladiatorPool[waveIndex].Formation[k].GetComponent<Creature>().ShieldWeaponDropFx != null)
                {
                    GladiatorPool[waveIndex].Formation[k].GetComponent<Creature>().ShieldWeaponDropFx.SetActive(false);
                }
                if (GladiatorPool[waveIndex].Formation[k].GetComponent<Creature>().BloodDropFxForever != null)
                {
                    VisualEffectsManagement.Instance.Recycle(GladiatorPool[waveIndex].Formation[k].GetComponent<Creature>().BloodDropFxForever);
                }
            }
        }
        for (int p = 0; p < this.GladiatorPool[waveIndex].ManualWaves.Length; p++)
        {
            for (int k = 0; k < this.GladiatorPool[waveIndex].ManualWaves[p].Count; k++)
            {
                if (doGladiatorBodies)
                {
                    if (GladiatorPool[waveIndex].ManualWaves[p][k] != null)
                    {
                        GladiatorPool[waveIndex].ManualWaves[p][k].SetActive(false);
                    }
                   
                }
                else
                {
                    if (GladiatorPool[waveIndex].ManualWaves[p][k].GetComponent<Creature>().ShieldWeaponDropFx != null)
                    {
                        GladiatorPool[waveIndex].ManualWaves[p][k].GetComponent<Creature>().ShieldWeaponDropFx.SetActive(false);
                    }
                    if (GladiatorPool[waveIndex].ManualWaves[p][k].GetComponent<Creature>().BloodDropFxForever != null)
                    {
                        VisualEffectsManagement.Instance.Recycle(GladiatorPool[waveIndex].ManualWaves[p][k].GetComponent<Creature>().BloodDropFxForever);
                    }
                }
            }
        }
    }
#region Nested type: GladiatorPoolData
/// <summary>
/// Per-wave pools. Wave holds the main and group-team fighters that Update sends, Formation holds
/// the group released together, and ManualWaves holds one list per manual group. ExitPerGladiator
/// starts with one exit per Wave entry in the same order, followed by the formation exits, and each
/// manual list has its own exit list.
/// </summary>
public class GladiatorPoolData
    {
        public List<GameObject>[] ManualWaves;
        public List<ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID>[] ExitPerGladiatorManualWave;
        public List<GameObject> Wave = new List<GameObject>();
        public List<GameObject> Formation = new List<GameObject>();
        public List<ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID> ExitPerGladiator = new List<ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID>();
    }
    #endregion
    }
}
