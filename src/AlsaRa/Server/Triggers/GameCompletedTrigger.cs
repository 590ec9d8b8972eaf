/*
 * Settles the end of an arena battle by writing rewards and match results into the active
 * campaign, then staging the closing celebration, sound, camera and menus. Victory and Defeat each
 * return early unless the game server is still Playing, adjust Lion-mode lives, call
 * ApplyCommonChangesAfterACompletedBattle, record the match, set the server to Completed and start
 * PlayVictoryAnimations. That coroutine waits for time scale and screen fades before showing the
 * victory or defeat menu, or loads the death outro when the run is over. GetStarRating and
 * GetScore read the player's health when called, so their results depend on that moment.
 */
namespace AlsaRa.Server.Triggers
{
    using AlsaRa.Server;
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Base for triggers that end a battle; subclasses call Victory or Defeat, and the
    /// victory/defeat menu receives this instance.
    /// </summary>
    public abstract class GameCompletedTrigger : BaseTrigger
    {
        public GameObject[] GateEntrances;
        public WorldStartLocationTrigger StartLocationTrigger;
        public GladiatorWaveManagerTrigger WaveManagerRef;

        /// <summary>
        /// Set from the campaign just before it is cleared, so the value used in the finished
        /// battle stays readable here afterwards.
        /// </summary>
        public UITavernMealSlot.MealId LastMealUsedInBattle;
        /// <summary>
        /// Receives the campaign's pet bonuses through AddRange just before that list is cleared.
        /// </summary>
        public List<PetFoodBonusId> LastMealForPet = new List<PetFoodBonusId>();
        public TempleGodId LastGodBonus;

        public void ApplyCommonChangesAfterACompletedBattle(bool victory)
        {
            // AI coroutines are stopped and the manager disabled first, so no creature keeps
            // acting while results are tallied.
            SingletonMonoBehaviour<GameAIManager>.Instance.StopAllCoroutines();
            SingletonMonoBehaviour<GameAIManager>.Instance.enabled = false;

            //Meal and god bonus handling (kinda of a cross dependency but hey it works and is efficient so whatever)
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                // Saved before the bonus may be reset below.
                LastGodBonus = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId;
                // The god bonus is spent only on a victory in which the player used the ultimate;
                // after a defeat or without the ultimate it remains on the campaign.
                if (victory && SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().UsedUltimate)
                    SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId = TempleGodId.None;

                // Meals and pet bonuses last for one battle: each is copied out and then cleared,
                // whatever the outcome.
                LastMealUsedInBattle = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveMeal;
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Meals.Clear();
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveMeal = UITavernMealSlot.MealId.None;
                LastMealForPet.AddRange(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PetBonuses);
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PetBonuses.Clear();

                // Gold multiplier by stars is 1, 1.1 or 1.2, plus 0.1 at full health. A
                // full-health finish is 3 stars, giving 1.3, so 100 gold becomes 130.
                float goldMultiplier = 1f;
                if (GetStarRating() == 2)
                {
                    goldMultiplier = 1.1f;
                }
                else if (GetStarRating() == 3)
                {
                    goldMultiplier = 1.2f;
                }
                // When MaxHealth is positive, full health means a health ratio of at least 0.6 and
                // therefore 3 stars, so this bonus only ever adds to the 1.2 case.
                if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth)
                {
                    goldMultiplier += 0.1f;
                }

                // The cast truncates any fractional gold.
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari += (int)(WaveManagerRef.TotalGoldEearned(victory) * goldMultiplier);
                // Amulet progress is credited on defeat as well as victory, since this block is
                // not gated on the outcome.
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing != PlayerProfile.AmuletId.None )
                {
                    PlayerProfile.AmuletData amuletData = null;
                    // Linear search for the leveling entry of the worn amulet; the first match is
                    // used.
                    for (int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling.Count; i++)
                    {
                        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing == SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling[i].Id)
                        {
                            amuletData = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling[i];
                            break;
                        }
                    }

                    // First battle with this amulet: a new entry is created, added to the
                    // campaign, and then gets the stars below.
                    if (amuletData == null)
                    {
                        amuletData = new PlayerProfile.AmuletData();
                        amuletData.Id = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing;
                        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling.Add(amuletData);
                    }

                    // Adds between 1 and 3, because GetStarRating never returns anything else.
                    amuletData.StarsCollected += GetStarRating();
                }
            }

            WaveManagerRef.gameObject.SetActive(false);
            SingletonMonoBehaviour<TutorialManager>.Instance.AutoCompleteAllTurorials();


            // Only direct children of CreaturesRoot are visited; children without a
            // CreatureClientObject are skipped.
            for (int i = 0; i < SingletonMonoBehaviour<ZoneManager>.Instance.CreaturesRoot.transform.childCount; i++)
            {
                Transform trans = SingletonMonoBehaviour<ZoneManager>.Instance.CreaturesRoot.transform.GetChild(i);
                CreatureClientObject c = trans.GetComponent<CreatureClientObject>();
                if (c == null) continue;

                if (c.OffensiveChargesUI != null)
                {
                    c.OffensiveChargesUI.SetActive(false);
                }
            }

            // Achievements follow only a victory, and the else-if chain checks at most one final
            // match per call.
            if (victory == false) return;
            else if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
            {
                SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.WINAFRIKA_ACH);
            }
            else if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch12)
            {
                SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.WINGREECE_ACH);
            }
            else if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.RomanMatch12)
            {
                SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.KILLROME_ACH);
                // The Lion achievement also needs the Roman final to be won on Lion difficulty.
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
                {
                    SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.LION_ACH);
                }
            }

        }

        /// <summary>
        /// Waits until time scale is back to normal, then makes each living ally of the player's
        /// faction that has a victory animation start looping it, 0.1 seconds apart.
        /// </summary>
        private IEnumerator DoAlliesCelebration()
        {
            // Defeat may have slowed time to 0.2; celebrations start only after
            // PlayVictoryAnimations restores it.
            while (Time.timeScale < 1f)
            {
                yield return null;
            }

            for (int i = 0; i < SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators.Count; i++)
            {
                if (SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].State != StateId.Dead &&
                    SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].GetComponent<CreatureAnimationClientObject>().HasAnimation("victory"))
                {
                    if (SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].CreatureDataRef.FactionReference == SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().CreatureDataRef.FactionReference)
                    {
                        StartCoroutine(DoCelebrationPerGladiator(SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i]));
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
        }

        /// <summary>
        /// Despite its name, this covers both sides: other factions always celebrate, and the
        /// player's faction celebrates on a victory but surrenders through Die on a defeat. Only
        /// living gladiators with a victory animation count.
        /// </summary>
        private IEnumerator DoEnemyCelebration(bool isVictory)
        {
            while (Time.timeScale < 1f)
            {
                yield return null;
            }

            for (int i = 0; i < SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators.Count; i++)
            {
                if (SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].State != StateId.Dead &&
                    SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].GetComponent<CreatureAnimationClientObject>().HasAnimation("victory"))
                {
                    if (SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].CreatureDataRef.FactionReference == SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().CreatureDataRef.FactionReference)
                    {
                        //If they lost, have the player's team surrender
                        if (isVictory)
                            StartCoroutine(DoCelebrationPerGladiator(SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i]));
                        else
                            SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i].Die(null, DeathType.Surrender);
                    }
                    else
                    {
                        StartCoroutine(DoCelebrationPerGladiator(SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators[i]));
                    }
                    //Dont explode the memory when there are tons of gladiators
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        /// <summary>
        /// Plays the victory clip at 0.8 speed, returns the creature to standing, pauses 0.5 to 1.5
        /// seconds and then restarts itself. This repeats for as long as the coroutine host keeps
        /// running it.
        /// </summary>
        private IEnumerator DoCelebrationPerGladiator(Creature g)
        {
            g.Stop(false);
            g.GetComponent<CreatureAnimationClientObject>().PlayAnimation("victory", timeScale: 0.8f);
            CreatureData.AnimationData animData = g.GetComponent<AvatarData>().GetAnimationData("victory");
            // Playing at 0.8 speed stretches the clip, so a 2 second clip lasts 2.5 seconds.
            float animLength = animData.LengthInSeconds / 0.8f; // AnimationData.LengthInSeconds  Should be scaled if animations are mapped, so we have to divide.
            float animTimer = animLength;
            // The loop stops at 90 percent: for 2.5 seconds it ends when 0.25 seconds remain,
            // after about 2.25 seconds.
            while (animTimer > animLength * 0.1f)
            {
                animTimer -= Time.deltaTime;
                yield return null;
            }
            g.GetComponent<CreatureAnimationClientObject>().Stand();


            //Start another one after a while
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
            StartCoroutine(DoCelebrationPerGladiator(g));
        }

        /// <summary>
        /// Records a win. The Playing check together with the switch to Completed at the end makes
        /// a second call a no-op.
        /// </summary>
        protected void Victory()
        {
            // Dont allow to be called twice
            if (SingletonMonoBehaviour<GameServer>.Instance.State != GameServer.StateId.Playing) return;

            // A victory gives back one Lion-mode life; Defeat takes one away.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.LionModeLives++;

            ApplyCommonChangesAfterACompletedBattle(victory: true);
            //register our victory
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                // Looks up an earlier record for this match so that repeat attempts update it
                // instead of adding a duplicate.
                PlayerProfile.CompletedMatchData matchData = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetMatch(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId);
                SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchBattled = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId;
                if (matchData == null)
                {
                    matchData = new PlayerProfile.CompletedMatchData();
                    matchData.Id = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId;
                    // A new record takes this battle's score and stars; an existing one keeps the
                    // better of old and new.
                    matchData.BestScoreSoFar = GetScore();
                    matchData.StarRating = GetStarRating();
                    SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches.Add(matchData);
                }
                else
                {
                    if (matchData.BestScoreSoFar < GetScore())
                    {
                        matchData.BestScoreSoFar = GetScore();
                    }
                    if (matchData.StarRating < GetStarRating())
                    {
                        matchData.StarRating = GetStarRating();
                    }
                }
                // The counter is incremented after the record is created or updated, so it reaches
                // 1 only on the first win.
                matchData.TimesVictorious++;
                if (matchData.TimesVictorious == 1)
                {
                    SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchWasFirstTimeVictory = true;
                }
                else
                {
                    SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchWasFirstTimeVictory = false;
                }
            }

            SingletonMonoBehaviour<GameServer>.Instance.State = GameServer.StateId.Completed;
            StartCoroutine(PlayVictoryAnimations(true));
        }

        /// <summary>
        /// Records a loss. Unless showMenusQuicly is set, time drops to 0.2 for a slow-motion
        /// ending, which PlayVictoryAnimations ramps back up.
        /// </summary>
        public void Defeat(bool showMenusQuicly=false)
        {
            // Dont allow to be called twice
            if (SingletonMonoBehaviour<GameServer>.Instance.State != GameServer.StateId.Playing) return;

            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.LionModeLives--;

            ApplyCommonChangesAfterACompletedBattle(victory: false);

            //register our defeat
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                PlayerProfile.CompletedMatchData matchData = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetMatch(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId);
                SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchBattled = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId;
                SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchWasFirstTimeVictory = false;
                if (matchData == null)
                {
                    matchData = new PlayerProfile.CompletedMatchData();
                    matchData.Id = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId;
                    matchData.BestScoreSoFar = GetScore();
                    // A loss gives a new record zero stars; an existing record keeps its stars and
                    // only its best score can rise.
                    matchData.StarRating = 0;
                    SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches.Add(matchData);
                }
                else if (matchData.BestScoreSoFar < GetScore())
                    matchData.BestScoreSoFar = GetScore();
                matchData.TimesLost++;
            }

            if (!showMenusQuicly)
                Time.timeScale = 0.2f;

            SingletonMonoBehaviour<GameServer>.Instance.State = GameServer.StateId.Completed;
            StartCoroutine(PlayVictoryAnimations(false));
        }

        /// <summary>
        /// Score is ScoreBonus times stars, times 1 to 1.5 by crowd favor out of 100, times 1 to
        /// 1.5 by health ratio, truncating after each step. Example: bonus 100 at 3 stars is 300;
        /// favor 50 gives 1.25, so 375; full health gives 1.5, so 562. Mathf.Lerp clamps, so favor
        /// above 100 counts as 100.
        /// </summary>
        public int GetScore()
        {
            int scorebonus = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().ScoreBonus;

            float starrating = GetStarRating();
            int starratingscore = (int)(scorebonus * starrating);

            float reputationRating = Mathf.Lerp(1f, 1.5f, SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor / 100f);
            int repscore = (int)(starratingscore * reputationRating);

            
            float currhealth = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health;
            float maxHealth = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth;
            float endvitality = currhealth / maxHealth;

            float endvitalityscore = Mathf.Lerp(1f, 1.5f, endvitality);

            return (int) (repscore * endvitalityscore);
        }

        /// <summary>
        /// Rating from the player's health ratio: 0.6 or more gives 3, 0.4 or more gives 2,
        /// anything lower gives 1. It is never 0, so 50 of 100 health gives 2.
        /// </summary>
        public int GetStarRating()
        {
            int rating = 1;
            float currhealth = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health;
            float maxHealth = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth;
            float health = currhealth / maxHealth;
            

            
            if (health >= .6f)
            {
                rating = 3;
            }
            else if (health >= 0.4f)
            {
                rating = 2;
            }

            return rating;
        }

        /// <summary>
        /// Runs the closing sequence. forceEnding is set with no campaign, or on Lion difficulty
        /// with no lives left after the decrement in Defeat.
        /// </summary>
        private IEnumerator PlayVictoryAnimations(bool isVictory)
        {
            bool forceEnding = false;
            if(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion && SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.LionModeLives <= 0)
                {
                    forceEnding = true;
                }
            }
            else
            {
                forceEnding = true;
            }

            // Celebration is skipped only for a defeat that ends the run; a victory always
            // celebrates.
            if ((isVictory == false && forceEnding == true) == false)
            {
                StartCoroutine(DoEnemyCelebration(isVictory));
            }
            if (isVictory)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<ArenaSoundLibrary>.Instance.VictoryArena);
            }
            else
            {

                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<ArenaSoundLibrary>.Instance.DefeatArena);
                    // Time.deltaTime is scaled, so adding half of it per frame ramps slowly from
                    // 0.2 and faster as the scale rises; the assignment after the loop snaps it to
                    // exactly 1.
                    while (Time.timeScale < 1f)
                    {
                        Time.timeScale += (Time.deltaTime * 0.5f);
                        yield return null;
                    }
                    Time.timeScale = 1f;


                    // Lion mode with no lives left ends the run with the death outro after a 1
                    // second pause instead of showing the defeat menu.
                    if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
                    {
                        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion && SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.LionModeLives <= 0)
                        {
                            yield return new WaitForSeconds(1f);
                            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("OutroDeath");
                            yield break;
                        }
                    }
                    else
                    {
                        // Without a campaign every defeat goes straight to the death outro, with
                        // the menu's defeat sound added.
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.DefeatSfx);
                        yield return new WaitForSeconds(1f);
                        SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("OutroDeath");
                        yield break;
                    }
                
            }

            // Game UI is hidden and its fade allowed to finish before the camera zooms, so the two
            // effects do not overlap.
            SingletonMonoBehaviour<UIGame>.Instance.HideAllGameUIAndFade();
            while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
                yield return null;


            SingletonMonoBehaviour<WorldCameraZoomEffect>.Instance.ZoomIn();
            yield return new WaitForSeconds(0.2f);


            if (isVictory)
            {
                // The player character is stopped, casts twice and speaks a fixed overhead line,
                // with 1 second between steps, before the victory menu opens.
                SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Stop(false);
                SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<CreatureAnimationClientObject>().CastSpell();
                SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<CreatureClientObject>().OverheadChatInstance.Speak("胜 利 是 我 的 了 ！ ");
                yield return new WaitForSeconds(1f);
                SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<CreatureAnimationClientObject>().CastSpell();
                yield return new WaitForSeconds(1f);
                // Passes this trigger to the menu, then blurs the world behind it and waits for
                // any fade to finish.
                SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.ShowVictory(this);
                SingletonMonoBehaviour<WorldCameraManager>.Instance.EnableBlur(WorldCameraManager.BlurLayer.WorldBlur);
                while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
                    yield return null;
            }
            else
            {
                // The defeat menu follows the same pattern as the victory menu: blur the world and
                // wait for fades.
                SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.ShowDefeat(this);
                SingletonMonoBehaviour<WorldCameraManager>.Instance.EnableBlur(WorldCameraManager.BlurLayer.WorldBlur);
                while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
                    yield return null;
            }
        }
    }
}
