/*
 * Runs the end-of-match results screen. ShowVictory and ShowDefeat both start the ShowLoot
 * coroutine, which sets up the victory or defeat UI, starts an endless leaf animation and fades
 * the screen in. With an active campaign, it animates stars and counts up kills, gold and score.
 * It then adds experience, grants at most one level and saves the profile before loading the
 * village or an outro scene, or sliding the banner left and showing the menu. Without a campaign
 * it waits a second and only sets the server state. Retry and ReturnToVillage are the menu actions
 * that load the next scene.
 */
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIVictoryDefeatMenu : SingletonMonoBehaviour<UIVictoryDefeatMenu>
{
    public GameObject Root;
    public GameObject VictoryDefeatRoot;//This is gladitor banner, b/c this is the one that changes depending on victory and defeat banner;
    public GameObject[] VictorySpecificUI;
    public GameObject[] DefeatSpecificUI;

    public GameObject LeftScreen;
    public GameObject RightScreen;

    /// <summary>
    /// Anchored y for VictoryDefeatRoot when the match was won or lost; ShowLoot picks one at its
    /// start.
    /// </summary>
    public float VerticalCenterForVictory;
    public float VerticalCenterForDefeat;

    public GameObject GoldText;
    public GameObject ExperienceText;
    public GameObject KilledText;
    public GameObject ToalScoreText;
    public GameObject LevelText;
    public GameObject ExperienceBar;
    /// <summary>
    /// Activated together, and left active, when a level is gained.
    /// </summary>
    public GameObject[] LevelUpParticleEffects;
    public AudioClip[] LevelUpAudioClip;
    public AudioClip VictorySfx;
    public AudioClip DefeatSfx;
    public GameObject[] StarRatings;

    public GameObject BannerWithStats;
    /// <summary>
    /// The stats banner slides between these two anchored y values over BannerAnimationLength
    /// seconds of unscaled time, in both directions.
    /// </summary>
    public float BannerStartAnimationY;
    public float BannerEndAnimationY;
    public float BannerAnimationLength;

    public GameObject[] Leafs;
    /// <summary>
    /// Lower and upper bounds of each leaf's y scale in AnimateLeafs.
    /// </summary>
    public float LeafAnimationMinScale;
    public float LeafAnimationMaxScale;

    /// <summary>
    /// Each star pops from this scale down or up to 1 over StarAnimationLength seconds.
    /// </summary>
    public float StarStartAnimationScale;
    public float StarAnimationLength;

    public RectTransform EntireBannerRoot;//To move this to the left side
    public GameObject[] MenuButtons;//This is [0] Retry [1] Return to village [2] Abandon Tournament
    public GameObject MenuSelector;
    public Vector2 LeftLocationForBanner;
    public Vector2 LeftScaleForBanner;
    public float LeftAnimationLength;
    public GameObject MenuRoot;
    /// <summary>
    /// Set at the start of ShowLoot and later read back through the singleton instance to decide
    /// whether a final match leads to an outro.
    /// </summary>
    public bool WasVictorious;
    public AudioClip[] AchieveStarClips;
    public GameObject WhatWouldYouLikeToDoNextGladiatorText;
    /// <summary>
    /// When true by the time experience is handled, ShowLoot loads the village after one second
    /// instead of showing the menu.
    /// </summary>
    public bool IsAbandon = false;
    public GameObject WonTournamentText;
    public void ShowVictory(GameCompletedTrigger gameData)
    {
        // The coroutine runs on this component, so disabling it or its object stops the sequence
        // part way.
        StartCoroutine(ShowLoot(true,gameData));
    }

    public void ShowDefeat(GameCompletedTrigger gameData)
    {
        StartCoroutine(ShowLoot(false, gameData));
    }

    public void ReturnToVillage()
    {
        // Menu action that goes back to the village, marked as arriving from the arena.
        SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
    }

    /// <summary>
    /// Plays the same match again.
    /// </summary>
    public void Retry()
    {
        // Reloads the arena scene of the currently active match.
        SingletonMonoBehaviour<GameSceneManager>.Instance.LoadGameFromMenu(ArenaBattleGenerator.Instance.ActiveMatch.ArenaScene);
    }

    /// <summary>
    /// Loops until the coroutine is stopped. Every leaf gets the same y scale each frame, and x
    /// stays 1. The two-argument Vector3 also sets z scale to 0.
    /// </summary>
    IEnumerator AnimateLeafs()
    {
        while (true)
        {
            for (int i = 0; i < Leafs.Length; i++)
            {
                // Mathf.Lerp clamps its t to 0..1, so the negative half of the sine holds leafs at
                // the minimum scale. For example, at pi/2 seconds the scale is the maximum, and
                // from pi to 2pi it stays at the minimum.
                float percent = Mathf.Sin(Time.unscaledTime);
                Leafs[i].transform.localScale = new Vector3(1, Mathf.Lerp(LeafAnimationMinScale, LeafAnimationMaxScale, percent));
            }
            yield return null;
        }
    }


    IEnumerator ShowLoot(bool victory,GameCompletedTrigger gameData)
    {
        MenuRoot.SetActive(false);
        Root.SetActive(true);
        
        WasVictorious = victory;
       
        // The tournament-won text shows only when there is no active campaign.
        WonTournamentText.SetActive(PlayerProfile.Instance.ActiveCampaign == null);


        //Play laurel audio
        if (victory)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(VictorySfx);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(DefeatSfx);
        }


        // A fresh leaf loop starts each time ShowLoot runs and is never stopped here.
        StartCoroutine(AnimateLeafs());
        //Determine if we are victory/defeat
        if (victory)
        {
            VictoryDefeatRoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, VerticalCenterForVictory);
        }
        else
        {
            VictoryDefeatRoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, VerticalCenterForDefeat);
        }
        for(int i = 0; i < VictorySpecificUI.Length;i++)
        {
            VictorySpecificUI[i].SetActive(victory);
        }
        for (int i = 0; i < DefeatSpecificUI.Length; i++)
        {
            DefeatSpecificUI[i].SetActive(!victory);
        }

        // Hidden so each earned star can be switched on and popped in one at a time.
        for(int i = 0; i < StarRatings.Length;i++)
        {
            StarRatings[i].SetActive(false);
        }

        
        // Each stat's parent is hidden so its label disappears along with the number, and each row
        // is shown again as its count begins.
        GoldText.transform.parent.gameObject.SetActive(false);
        ExperienceText.transform.parent.gameObject.SetActive(false);
        KilledText.transform.parent.gameObject.SetActive(false);
        ToalScoreText.transform.parent.gameObject.SetActive(false);
        ExperienceBar.SetActive(false);
        LevelText.SetActive(false);
        // The banner is parked at its start y before the fade, so the later slide to the end y
        // begins from a known place.
        Vector2 pos = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
        pos.y = BannerStartAnimationY;
        BannerWithStats.GetComponent<RectTransform>().anchoredPosition = pos;
        // The fade is prepared on Root before it is run.
        SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(Root,null);
        SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromBigToNormal();

        // One frame passes before any timing starts.
        yield return null;
        float timeStarted;
        float percentageAtStart;
        //Then animate otu the banner

        if(PlayerProfile.Instance.ActiveCampaign == null)
        {
            //Show rankings, leader boards
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            float timeToWait = 0.2f;
            //Show stars
            int stars = victory ? gameData.GetStarRating() : 0;
            // A defeat gives zero stars and skips this block. StarRatings and AchieveStarClips are
            // indexed per star, so both need at least as many entries as the rating.
            if(stars > 0)
            {
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < stars; i++)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(AchieveStarClips[i]);
                    //We have to wait for x seconds(Function for how many stars they get
                    timeStarted = Time.unscaledTime;
                    StarRatings[i].SetActive(true);
                    // Each pass sets one frame's scale, and the loop exits on the first frame past
                    // StarAnimationLength in unscaled time.
                    while (true)
                    {
                        float scale = Interpolations.GetValue(StarStartAnimationScale, 1.0f, InterpolationTypeId.BackEaseOut, timeStarted, StarAnimationLength);
                        StarRatings[i].transform.localScale = new Vector3(scale, scale, 1.0f);

                        if (Time.unscaledTime >= timeStarted + StarAnimationLength)
                        {
                            break;
                        }
                        yield return null;
                    }
                    yield return new WaitForSeconds(0.2f);
                }

                yield return new WaitForSeconds(0.2f);
            }

            //Count our stars and reward achievement
            int totalStars = 0;
            // Sums StarRating over every attempted match in the campaign. Reaching 90 or more in
            // total unlocks the all-stars achievement.
            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                for(int i = 0; i < PlayerProfile.Instance.ActiveCampaign.AttemptedMatches.Count;i++)
                {
                    totalStars += PlayerProfile.Instance.ActiveCampaign.AttemptedMatches[i].StarRating;
                }

                if(totalStars >= 90)
                {
                    SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.ALLSTARS_ACH);
                }
            }


            //First animate then banner up
            timeStarted = Time.unscaledTime;
            // Slides the stats banner from its start y to its end y with a back-ease-out curve.
            while (true)
            {
                Vector2 bannerPosition = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
                bannerPosition.y = Interpolations.GetValue(BannerStartAnimationY, BannerEndAnimationY, InterpolationTypeId.BackEaseOut, timeStarted, BannerAnimationLength);
                BannerWithStats.GetComponent<RectTransform>().anchoredPosition = bannerPosition;

                if (Time.unscaledTime >= timeStarted + BannerAnimationLength)
                {
                    break;
                }
                yield return null;
            }

            //killed count
            KilledText.transform.parent.gameObject.SetActive(true);
            // timeStarted is reused here as the running count, not a time. Each frame adds
            // deltaTime times twice the target, so any total finishes in about half a second. For
            // example, 10 kills at 60 frames per second step by about 0.33 a frame. A target of 0
            // shows "0" and exits on the first pass.
            timeStarted = 0;
            float maxValue = gameData.WaveManagerRef.Stats_GladiatorsKilled;
            while(timeStarted <= maxValue)
            {
                // Counting uses scaled Time.deltaTime, unlike the banner and star animations,
                // which use unscaled time.
                timeStarted += Time.deltaTime * maxValue * 2;
                if(timeStarted >= maxValue)
                {
                    timeStarted = maxValue;
                }

                KilledText.GetComponent<Text>().text = ((int)timeStarted).ToString();
                if (timeStarted >= maxValue)
                {
                    break;
                }
                yield return null;
            }

            yield return new WaitForSeconds(timeToWait);



            //gold
            GoldText.transform.parent.gameObject.SetActive(true);
            // The roles swap for gold: timeStarted holds the target amount and maxValue the
            // running count.
            maxValue = 0;
            timeStarted = 0;
            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                // Gold is only read with an active campaign, so without one the target stays 0.
                timeStarted = gameData.WaveManagerRef.TotalGoldEearned(victory);
            }


            float extraGoldAmountPercentage = 1.0f;
            // Two stars scale the gold by 1.10 and three stars by 1.20. Any other rating leaves it
            // unchanged.
            if (gameData.GetStarRating() == 2)
            {
                extraGoldAmountPercentage = 1.10f;

            }
            else if (gameData.GetStarRating() == 3)
            {
                extraGoldAmountPercentage = 1.20f;
            }


            //If you earn three stars give them 20% extra gold, if 2 stars give them 10% gold. 
            timeStarted = timeStarted * extraGoldAmountPercentage;


            // The bonus result is truncated to whole gold. For example, 255 gold at two stars
            // gives 280.5, shown as 280.
            timeStarted = (int)timeStarted;
            while (maxValue <= timeStarted)
            {
                maxValue += Time.deltaTime * timeStarted * 2;
                if (maxValue >= timeStarted)
                {
                    maxValue = timeStarted;
                }

                GoldText.GetComponent<Text>().text = ((int)maxValue).ToString();
                if (maxValue >= timeStarted)
                {
                    break;
                }
                yield return null;
            }

            yield return new WaitForSeconds(timeToWait);



            ToalScoreText.transform.parent.gameObject.SetActive(true);
            timeStarted = 0;
            // The score counts up the same way as kills, finishing in about half a second.
            maxValue = gameData.GetScore();
            while (timeStarted <= maxValue)
            {
                timeStarted += Time.deltaTime * maxValue * 2;
                if (timeStarted >= maxValue)
                {
                    timeStarted = maxValue;
                }

                ToalScoreText.GetComponent<Text>().text = ((int)timeStarted).ToString();
                if (timeStarted >= maxValue)
                {
                    break;
                }
                yield return null;
            }


            yield return new WaitForSeconds(timeToWait);
            // Together with the line above, this holds the finished numbers for 1.2 seconds before
            // the banner drops.
            yield return new WaitForSeconds(1.0f);

            // Runs the banner slide in reverse, from the end y back to the start y, to hide it
            // before the stats are swapped.
            timeStarted = Time.unscaledTime;
            while (true)
            {
                Vector2 bannerPosition = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
                bannerPosition.y = Interpolations.GetValue(BannerEndAnimationY, BannerStartAnimationY, InterpolationTypeId.BackEaseOut, timeStarted, BannerAnimationLength);
                BannerWithStats.GetComponent<RectTransform>().anchoredPosition = bannerPosition;
                

                if (Time.unscaledTime >= timeStarted + BannerAnimationLength)
                {
                    break;
                }
                yield return null;
            }


            // Swaps the kill, gold, experience and score rows for the experience bar and level
            // text while the banner is out of view.
            ExperienceBar.SetActive(true);
            LevelText.SetActive(true);
            GoldText.transform.parent.gameObject.SetActive(false);
            ExperienceText.transform.parent.gameObject.SetActive(false);
            KilledText.transform.parent.gameObject.SetActive(false);
            ToalScoreText.transform.parent.gameObject.SetActive(false);
            percentageAtStart = 0;

            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                LevelText.GetComponent<TextMeshProUGUI>().text = PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level.ToString();

                // Records the bar fill before experience is added, so the fill animation below
                // starts from the old value.
                percentageAtStart = PlayerProfile.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
                ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = PlayerProfile.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
                // Level 99 is treated as the cap, and there the bar shows full.
                if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level < 99)
                {
                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = PlayerProfile.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
                }
                else
                {
                    //We are max level
                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1.0f;
                }
            }



            //First animate then banner up
            timeStarted = Time.unscaledTime;
            // Slides the banner back up, now showing the level and experience bar.
            while (true)
            {
                Vector2 bannerPosition = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
                bannerPosition.y = Interpolations.GetValue(BannerStartAnimationY, BannerEndAnimationY, InterpolationTypeId.BackEaseOut, timeStarted, BannerAnimationLength);
                BannerWithStats.GetComponent<RectTransform>().anchoredPosition = bannerPosition;

                if (Time.unscaledTime >= timeStarted + BannerAnimationLength)
                {
                    break;
                }
                yield return null;
            }





            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                int experienceEarned = gameData.WaveManagerRef.TotalExperienceEarned(victory);



                // maxValue is reused as the seconds for a full bar. The fill time equals the
                // change in fraction, so going from 0.25 to 0.70 takes 0.45 seconds.
                maxValue = 1.0f;
                if(PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level < 99)
                {
                    // Experience is added only below level 99.
                    PlayerProfile.Instance.ActiveCampaign.MyGladiator.Experience += experienceEarned;
                    float percentAgeAtFinishing = PlayerProfile.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
                    timeStarted = Time.unscaledTime;
                    float startPercent = percentageAtStart;
                    float timeLength = (percentAgeAtFinishing - startPercent) * maxValue;
                    // When the normalized value does not rise, the bar is left as it is and no
                    // animation runs.
                    if(timeLength > 0)//Just so we don't compile error cuz we dont need to animate bar cuz at 0%
                    {
                        while (true)
                        {
                            float percent = Interpolations.GetValue(startPercent, percentAgeAtFinishing, InterpolationTypeId.SineEaseInOut, timeStarted, timeLength);
                            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = percent;
                            if (Time.unscaledTime >= timeStarted + timeLength)
                            {
                                break;
                            }

                            yield return null;
                        }
                    }
                    
                    //Now check toes see if we level up!
                    if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.Experience >= GladiatorDataStruct.GetExperienceRequiredToCompleteLevelUp(PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level))
                    {
                        // At most one level and one stat point are added per match, however far
                        // the new total passes the requirement.
                        PlayerProfile.Instance.ActiveCampaign.MyGladiator.StatPoints++;
                        PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level++;

                        if(PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level >= 99)
                        {
                            // Reaching level 99 through this level-up unlocks the max-level
                            // achievement.
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.MAXLEVEL_ACH);
                        }


                        for (int i = 0; i < LevelUpParticleEffects.Length; i++)
                        {
                            LevelUpParticleEffects[i].SetActive(true);
                        }

                        // Each level-up clip starts one frame after the previous one.
                        for(int i = 0; i < LevelUpAudioClip.Length;i++)
                        {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(LevelUpAudioClip[i]);
                            yield return null;
                            
                        }

                        if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level >= 99)
                        {
                            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1.0f;
                        }
                        else
                        {
                            // After a level-up that stays below 99, the bar refills from 0 up to
                            // the fraction reached in the new level.
                            percentAgeAtFinishing = PlayerProfile.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
                            timeStarted = Time.unscaledTime;
                            startPercent = 0;
                            timeLength = (percentAgeAtFinishing - startPercent) * maxValue;
                            if (timeLength > 0)//Just so we don't compile error cuz we dont need to animate bar cuz at 0%
                            {
                                while (true)
                                {
                                    float percent = Interpolations.GetValue(startPercent, percentAgeAtFinishing, InterpolationTypeId.SineEaseInOut, timeStarted, timeLength);
                                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = percent;
                                    if (Time.unscaledTime >= timeStarted + timeLength)
                                    {
                                        break;
                                    }

                                    yield return null;
                                }
                            }
                            // Pins the exact final fill, since the last animated frame can stop
                            // short of it or be skipped when the new fraction is 0.
                            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = percentAgeAtFinishing;
                        }
                    }
                }
                else
                {
                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1.0f;
                }

                // Shows the level after any increase. The profile is then saved with the added
                // experience and any new level.
                LevelText.GetComponent<TextMeshProUGUI>().text = PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level.ToString();

                PlayerProfile.Instance.SaveForUser();
            }




            // Short pause before the banner is moved or the scene changes.
            yield return new WaitForSeconds(0.5f);
            //Wait a bit before relocating the banner

            if (IsAbandon)
            {
                // Abandoning ends here by loading the village, so the menu and the final server
                // state below are not reached.
                yield return new WaitForSeconds(1.0f);
                SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
                yield break;
            }


            // A victory in one of the three twelfth matches loads its own outro scene after a
            // second and ends the coroutine.
            if (SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.WasVictorious)
            {
                if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.RomanMatch12)
                {
                    yield return new WaitForSeconds(1.0f);
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("Outro");
                    yield break;
                }
                else if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch12)
                {
                    yield return new WaitForSeconds(1.0f);
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("GreekOutro");
                    yield break;
                }
                else if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
                {
                    yield return new WaitForSeconds(1.0f);
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("AfrikanOutro");
                    yield break;
                }
            }
        }

        //Spin
        if (PlayerProfile.Instance.ActiveCampaign == null)
        {
            //Do final completed stuff, after this photon function synchronizing is done. (Move next match)
            GameServer.Instance.State = GameServer.StateId.CompletedAndReadyToExit;
            // Without a campaign, the coroutine only marks the server as ready to exit and shows
            // no menu.
            yield break;
        }
        // percentageAtStart is reused as the start time of the banner slide.
        percentageAtStart = Time.unscaledTime;
        // The banner is reparented to LeftScreen before its start position is read, so the slide
        // runs in that parent's coordinates.
        EntireBannerRoot.transform.SetParent(LeftScreen.transform);
        Vector2 startLocation = EntireBannerRoot.anchoredPosition;
        while (true)
        {
            
            // Moves the banner's x to 0 and keeps its y, easing out over LeftAnimationLength
            // seconds.
            EntireBannerRoot.anchoredPosition = Interpolations.GetValue(startLocation, new Vector2(0, startLocation.y), InterpolationTypeId.SineEaseOut, percentageAtStart, LeftAnimationLength);
            if (Time.unscaledTime >= percentageAtStart + LeftAnimationLength)
            {
                break;
            }
            yield return null;
        }

        if (PlayerProfile.Instance.ActiveCampaign != null)
        {
            if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
            {
                // On Lion difficulty, a line with the remaining LionModeLives is appended. Since
                // the text is appended with +=, it adds to whatever the label already holds.
                WhatWouldYouLikeToDoNextGladiatorText.GetComponent<TextMeshProUGUI>().text += string.Format("\r\n\r\n你 还 剩 ({0})条 命 ", PlayerProfile.Instance.ActiveCampaign.LionModeLives);
            }
        }

        if (victory)
        {
            MenuRoot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "CONGRATULATIONS";
            // A victory hides the first menu button and shows the second. A defeat changes neither
            // button's visibility here.
            MenuButtons[0].SetActive(false);
            MenuButtons[1].SetActive(true);
            MenuSelector.SetActive(true);
            // The bonus percent is the amulet's extra gold, plus 10 for two stars or 20 for three,
            // plus 10 at full health. For example, two stars at full health with no amulet gives
            // 20.
            int percentageEarnedExtra = 0;
            //Lets see if they have the golden amulet for extra gold. 

            if(PlayerProfile.Instance.ActiveCampaign != null)
            {
                if (PlayerProfile.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
                {
                    percentageEarnedExtra += AmuletStoreBuilding.GetExtraGoldForAmulet();
                }

                if (gameData.GetStarRating() == 2)
                {
                    percentageEarnedExtra += 10;

                }
                else if (gameData.GetStarRating() == 3)
                {
                    percentageEarnedExtra += 20;
                }


                // Full health means the active character's Health is at or above its MaxHealth.
                if (InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth)
                {
                    percentageEarnedExtra += 10;
                }
            }
            
            // The bonus line is added only when some bonus applied, so it never shows without a
            // campaign.
            if(percentageEarnedExtra > 0)
            {
                WhatWouldYouLikeToDoNextGladiatorText.GetComponent<TextMeshProUGUI>().text += string.Format("\r\n\r\n你 已 获 得 额 外 {0}%的 金 币 ", percentageEarnedExtra);
            }

            if (InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth)
            {
                // The full-health line is appended on any victory, with or without a campaign.
                WhatWouldYouLikeToDoNextGladiatorText.GetComponent<TextMeshProUGUI>().text += string.Format("\n\nPerfect");
            }

        }
        else
        {
            MenuRoot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "你 投 降 了 ";
            // The defeat path relabels the first menu button and sets the heading text.
            MenuButtons[0].GetComponent<TextMeshProUGUI>().text = "再 试 一 次 ！ ";
        }

        MenuRoot.SetActive(true);
        yield return null;
        

        if (victory)
        {
            // The selector starts on the second button after a victory and on the first after a
            // defeat, matching the button shown for each outcome.
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MenuSelector, MenuButtons[1],MenuRoot, true);
        }
        else
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MenuSelector, MenuButtons[0],MenuRoot, true);
        }
        // Marks the server ready to exit only after the menu is shown and the selector placed.
        GameServer.Instance.State = GameServer.StateId.CompletedAndReadyToExit;
    }
    
}
