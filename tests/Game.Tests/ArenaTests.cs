/*
 * Tests the arena match from start to end by driving a Runner that loads scenes, steps frames and
 * plays key and pad scripts. The hero's build, control and bounds come first, then waves, bosses,
 * the victory and defeat results, saving, the portrait, and the camera with its drifting layers.
 * Play and PlayMatch start the scene and return the hero once it has walked in. Text and
 * runner.Screen read what is on screen. WaitFor steps frames but returns nothing, so each test
 * asserts once it returns.
 */
using System;
using System.IO;
using System.Linq;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests
    {
        private readonly Runner runner = new Runner(Directory.CreateTempSubdirectory("arena").FullName);

        public ArenaTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Starts the arena and returns the hero once it has walked in and the first wave's
        /// countdown runs.
        /// </summary>
        private Avatar Play()
        {
            // No SceneArgument is set, so the campaign's own next match is played.
            runner.Start("Arena");
            runner.Wait(3.5f);
            return InputManager.Instance.PlayerRef.MyAvatar;
        }

        /// <summary>
        /// Starts the arena once the campaign has won the matches before this one, with three
        /// stars each, so it plays this match; returns the hero once it has walked in.
        /// </summary>
        private Avatar PlayMatch(PlayerProfile.MatchId match)
        {
            // The first start creates the campaign that the won matches are written into. The
            // second start makes the generator pick the next match from the saved profile.
            runner.Start("Arena");
            foreach (PlayerProfile.MatchId won in Enum.GetValues(typeof(PlayerProfile.MatchId)))
            {
                // Relies on the enum's order: every MatchId below match counts as won with three
                // stars.
                if (won < match)
                {
                    PlayerProfile.Instance.ActiveCampaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = won, StarRating = 3, TimesVictorious = 1 });
                }
            }
            PlayerProfile.Instance.SaveForUser();
            runner.Start("Arena");
            Assert.Equal(match, ArenaBattleGenerator.Instance.ActiveMatch.MatchId);
            runner.Wait(3.5f);
            return InputManager.Instance.PlayerRef.MyAvatar;
        }

        private void WaitFor(Func<bool> done)
        {
            // Capped at 3000 frames, so a condition that never comes true ends the loop instead of
            // hanging the test.
            for (int frame = 0; frame < 3000 && !done(); frame++)
            {
                runner.Frames(1);
            }
        }

        /// <summary>
        /// The text of the Text or TextMeshPro of that name (shown or not).
        /// </summary>
        private static string Text(string name)
        {
            // Searches every root object, inactive ones included. First throws if no Text or
            // TextMeshPro has that name.
            UnityEngine.UI.Graphic text = Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<UnityEngine.UI.Graphic>(true)).First(g => g.name == name && (g is UnityEngine.UI.Text || g is TMPro.TextMeshProUGUI));
            return text is TMPro.TextMeshProUGUI tmp ? tmp.text : ((UnityEngine.UI.Text)text).text;
        }

        private static AbilityData AbilityPrefab(HotkeyId key, bool channeling)
        {
            return Engine.BuildAsset(() =>
            {
                GameObject prefab = new GameObject("Ability" + key);
                AbilityData data = prefab.AddComponent<AbilityData>();
                data.TriggersWithHotkey_Keyboard = key;
                data.IsChanneling = channeling;
                // A channeling ability also stops when its key is released, which R2 checks with
                // K.
                data.StopChannelingOnKeyUp = channeling;
                prefab.AddComponent<Ability>();
                return prefab;
            }).GetComponent<AbilityData>();
        }

        [Fact]
        public void R1_TheHeroIsBuiltFromTheCampaignWalksInAndTheFirstWaveCountsDown()
        {
            runner.Start("Arena");
            PlayerProfile.Instance.ActiveCampaign.MyGladiator.Race = GladiatorRaceId.African;
            PlayerProfile.Instance.ActiveCampaign.Difficulty = ProfileDifficultyId.Easy;
            runner.Wait(1.5f);
            Avatar hero = InputManager.Instance.PlayerRef.MyAvatar;
            // At 1.5 seconds the hero is still walking in. By 3.5 seconds the state is Playing and
            // the hero stands at (-3, -1).
            Assert.Equal(GameServer.StateId.EnteringArena, GameServer.Instance.State);
            Assert.Equal(StateId.Move, hero.State);

            runner.Wait(2f);
            Assert.Equal(GameServer.StateId.Playing, GameServer.Instance.State);
            Assert.Equal(new Vector2(-3, -1), hero.Position);
            Assert.Same(hero.gameObject, InputManager.Instance.MyActiveCharacter);
            // 100 + 10 of leather armour, +5 % African, doubled on Easy; +50 % damage on Easy.
            Assert.Equal(231f, hero.Attributes.MaxHealth);
            Assert.Equal(50f, hero.Attributes.TotalBonusPercentDamage);
            Assert.Equal(9f, hero.Attributes.MinDamage);
            runner.Wait(2.5f);
            Assert.Equal("1/2", Text("WaveBannerNumber"));
        }

        [Fact]
        public void R1_TheMovementTutorialClosesOnAKeyThatStillMovesTheHero()
        {
            Avatar hero = Play();
            runner.Wait(1f);
            Assert.Contains("Tutorial: Movement", runner.Screen());
            // Holding D for half a second both closes the tutorial and moves the hero from -3 past
            // -2.
            runner.Do("hold D wait 0.5");
            Assert.DoesNotContain("Tutorial: Movement", runner.Screen());
            Assert.True(hero.Position.x > -2f);
        }

        [Fact]
        public void R2_KeysBecomeTheHerosCommandsUnlessCommandsAreBlocked()
        {
            Avatar hero = Play();
            hero.CreateAbilityOnFirstAvailableMemorySlot(AbilityPrefab(HotkeyId.SecondaryActionButton, true));
            // An ultimate with no hotkey of its own, so the test checks that Q still triggers it.
            hero.CreateAbilityOnSpecificSlot(AbilityPrefab(HotkeyId.None, false), 1, hero.UltimateAbility, 0);

            runner.Do("hold D wait 0.5");
            Assert.Equal(StateId.DirectionalMove, hero.State);
            Assert.True(hero.Position.x > -2f);
            // The hero's own moves stop at the arena's bounds.
            ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().enabled = false;
            runner.Do("hold S wait 1.5");
            // After 1.5 seconds of holding S, the hero stops at the lower bound, y = -3.
            Assert.Equal(-3f, hero.Position.y);
            runner.Do("release S release D");
            Assert.Equal(StateId.Stopped, hero.State);

            // Pressing J while A is held turns the hero left before it attacks.
            runner.Do("hold A J release A");
            Assert.Equal(StateId.Attack, hero.State);
            Assert.Equal(CreatureForwardDirectionId.Left, hero.ForwardDirection);

            runner.Do("wait 1 hold K wait 0.2");
            Assert.Equal(CreatureSubStateId.Channeling, hero.SubState);
            runner.Do("release K");
            Assert.Equal(StateId.Stopped, hero.State);

            // The exact minimum crowd favour is enough for Q to fire the ultimate.
            ArenaCrowndManager.Instance.CrowndFavor = ArenaCrowndManager.MinimumCrowdFavorForUltimate;
            runner.Do("Q");
            Assert.True(hero.UsedUltimate);

            // The pad script does the same as the keys: the axis moves the hero, and
            // JoystickButton0 attacks.
            runner.Do("wait 1 pad JoystickButton0 axis P1_AXIS_1 -1 wait 0.3");
            Assert.Equal(StateId.DirectionalMove, hero.State);
            runner.Do("axis P1_AXIS_1 0 wait 0.5 JoystickButton0");
            Assert.Equal(StateId.Attack, hero.State);

            runner.Do("wait 1");
            hero.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            // While commands are blocked, neither the attack key nor the move key changes the
            // Stopped state.
            runner.Do("J hold W wait 0.2");
            Assert.Equal(StateId.Stopped, hero.State);
        }

        [Fact]
        public void R4_WavesSendFightersInThatFightTheHeroAndTheBossWaveFollows()
        {
            Avatar hero = Play();
            // Four seconds after the walk-in, the first wave's two recruits are still entering the
            // arena.
            runner.Wait(4f);
            Creature[] recruits = GameAIManager.Instance.AliveGladiators.ToArray();
            Assert.Equal(2, recruits.Length);
            Assert.All(recruits, r => Assert.Equal(AIGladiatorWhatIAmDoingNowId.EnteringArena, r.GetComponent<AIBaseGladiator>().WhatIAmDoingNow));
            Assert.Equal("3", Text("GladiatorsRemaining"));

            runner.Wait(5f);
            Assert.True(hero.Attributes.Health < hero.Attributes.MaxHealth);

            foreach (Creature recruit in recruits)
            {
                recruit.Die(hero, DeathType.Killed);
            }
            Assert.Empty(GameAIManager.Instance.AliveGladiators);
            // Wave is zero-based: 1 is the second wave, now counting down with one fighter left.
            Assert.Equal(1, ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().Wave);
            Assert.Equal("1", Text("GladiatorsRemaining"));

            runner.Wait(3.5f);
            Assert.Equal("2/2", Text("Wave"));
            Assert.Equal("Champion", Text("BossName"));
            // The boss's health bar is bound to the wave's single fighter.
            Assert.Same(GameAIManager.Instance.AliveGladiators.Single().gameObject, UIGame.Instance.CreatureBoundToHealthbar);
        }

        [Fact]
        public void R4_AlliedFightersOfAWaveNeitherCountTowardItNorHoldItBack()
        {
            // The template is registered before the scenes and the reset, so the arena can load
            // it.
            ArenaScene.Template("Greek/NeutralGladiator", "Neutral", CreatureType.Normal, 30, 2, 4);
            Scenes.Register();
            Engine.Reset();
            Engine.LoadScene("Arena");
            ArenaBattleGenerator.MatchGenerationData.WaveData wave = ArenaBattleGenerator.Instance.ActiveMatch.Waves[0];
            // The first wave gains a neutral fighter and a recruit switched to the hero's faction.
            wave.GladiatorsToAppearThisWave.Add(new ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave { GladiatorTemplateId = "Greek/NeutralGladiator", MaxGladiatorsToSpawnThisWave = 1 });
            wave.Formation.Add(new ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave { GladiatorTemplateId = "Greek/Recruit", MaxGladiatorsToSpawnThisWave = 1, OvverideFaction = Arena.Heroes });
            runner.Wait(3.5f);
            Avatar hero = InputManager.Instance.PlayerRef.MyAvatar;
            GladiatorWaveManagerTrigger waves = ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
            // Each foe is killed as it comes in; the ally is left alone.
            WaitFor(() =>
            {
                // Kills only Arena.Enemies fighters, each frame as they come in. The wave must
                // still advance to 1 with the others alive.
                foreach (Creature foe in ZoneManager.Instance.CreaturesRoot.GetComponentsInChildren<Creature>().Where(c => c.CreatureDataRef.FactionReference == Arena.Enemies))
                {
                    foe.Die(hero, DeathType.Killed);
                }
                return waves.Wave == 1;
            });
            Assert.Equal(1, waves.Wave);
        }

        [Fact]
        public void R4_TheHopliteBashesBeforeItsAttackAndBlocksBlowsFromTheFrontWhileResting()
        {
            Avatar hero = PlayMatch(PlayerProfile.MatchId.GreekMatch3);
            // The hoplite's bash stuns the hero, then its attack hurts it, and it rests blocking
            // once the hero stands again.
            WaitFor(() => hero.State == StateId.Stunned);
            Creature hoplite = GameAIManager.Instance.AliveGladiators.Single();
            Assert.Equal(StateId.UseAbility, hoplite.State);
            WaitFor(() => hero.State == StateId.Hurt);
            WaitFor(() => hero.State == StateId.Stopped);
            Assert.True(hoplite.IsInModifiedState(ModifiedStateId.Blocking));

            // The hurt hero faces the hoplite; its shield takes 60 to 80 % of the blow.
            runner.Do("J wait 0.4");
            Assert.Equal(StateId.Stopped, hoplite.State);
            // The hero's blow is taken from the front while the hoplite blocks, so it loses only
            // part of the blow and keeps Stopped.
            Assert.InRange(hoplite.Attributes.Health, 34f, 39.9f);
        }

        [Fact]
        public void R12_ReleaseManualWaveOnHealthLoss_TheWarlordCallsInTheRecruitsHeldBackAndTheBattleEndsWithHim()
        {
            Avatar hero = PlayMatch(PlayerProfile.MatchId.GreekMatch3);
            WaitFor(() => GameAIManager.Instance.AliveGladiators.Count > 0);
            GameAIManager.Instance.AliveGladiators[0].Die(hero, DeathType.Killed);
            WaitFor(() => GameAIManager.Instance.AliveGladiators.Count > 0);
            Creature warlord = GameAIManager.Instance.AliveGladiators.Single();
            Assert.StartsWith("Warlord", warlord.name);

            // 35 damage starts the release of the held-back recruits: three fighters are alive
            // after it. Killing the warlord kills them too and ends the game.
            warlord.ReceiveDamageSource(35f, hero, DamageType.Physical);
            WaitFor(() => GameAIManager.Instance.AliveGladiators.Count == 3);
            Creature[] recruits = GameAIManager.Instance.AliveGladiators.Where(c => c != warlord).ToArray();
            Assert.Equal(2, recruits.Length);
            warlord.Die(hero, DeathType.Killed);
            Assert.All(recruits, r => Assert.Equal(StateId.Dead, r.State));
            Assert.True(ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().IsGameFinished());
        }

        [Fact]
        public void R5_AllWavesClearedShowTheVictoryResultsAndSaveTheCampaign()
        {
            Avatar hero = Play();
            // Each of the two waves gets 4 seconds to send its fighters in before they are all
            // killed.
            for (int wave = 0; wave < 2; wave++)
            {
                runner.Wait(4f);
                foreach (Creature fighter in GameAIManager.Instance.AliveGladiators.ToArray())
                {
                    fighter.Die(hero, DeathType.Killed);
                }
            }
            WaitFor(() => GameServer.Instance.State == GameServer.StateId.CompletedAndReadyToExit);
            Assert.Equal("CONGRATULATIONS", Text("MenuTitle"));
            Assert.Equal(3, UIVictoryDefeatMenu.Instance.StarRatings.Count(s => s.activeSelf));
            Assert.Equal("3", Text("Killed"));
            // 100 denarii with 20 % for three stars; the score: 3 kills of 4 favour, three stars,
            // no crowd favour, full health (x1.5).
            Assert.Equal("120", Text("GoldEarned"));
            Assert.Equal("54", Text("Score"));

            PlayerProfile.Instance.LoadForUser();
            PlayerProfile.CampaignData saved = PlayerProfile.Instance.Data.Campaign[0];
            // 130 for the victory, and 10 from the gold bag of each fighter killed.
            Assert.Equal(160, saved.Dinari);
            Assert.Equal(60, saved.MyGladiator.Experience);
            Assert.Equal(3, saved.GetMatch(PlayerProfile.MatchId.GreekMatch1).StarRating);

            // Only the shown button can be selected: up keeps "return to the village".
            runner.Do("W Return");
            Assert.Equal("Village", Engine.ActiveScene);
        }

        [Fact]
        public void R5_WinningAChaptersLastMatchPlaysItsOutroThenTheVillageAndTheNextChapter()
        {
            Avatar hero = PlayMatch(PlayerProfile.MatchId.GreekMatch12);
            for (int wave = 0; wave < 2; wave++)
            {
                WaitFor(() => GameAIManager.Instance.AliveGladiators.Count > 0);
                foreach (Creature fighter in GameAIManager.Instance.AliveGladiators.ToArray())
                {
                    fighter.Die(hero, DeathType.Killed);
                }
            }
            // Winning GreekMatch12 leaves the arena for the chapter's outro instead of the results
            // screen.
            WaitFor(() => Engine.ActiveScene != "Arena");
            Assert.Equal("GreekOutro", Engine.ActiveScene);
            Assert.Contains(Achievement.WINGREECE_ACH, SteamAchievements.Instance.Unlocked);
            runner.Do("Return Return");
            Assert.Equal("Village", Engine.ActiveScene);

            runner.Start("Arena");
            // The next arena start picks the next chapter's first match.
            Assert.Equal(PlayerProfile.MatchId.AfrikanMatch1, ArenaBattleGenerator.Instance.ActiveMatch.MatchId);
            // Marked as a first boot, so the main menu shows its save slots after the two Returns.
            UIMainMenu.IsFirstTimeBoot = true;
            runner.Start("MainMenu");
            runner.Do("wait 0.5 Return Return");
            // Twelve of the campaign's 36 matches won.
            Assert.Equal("Normal - 33%", Text("Slot1State"));
        }

        [Fact]
        public void R6_TheHerosDeathShowsTheDefeatResultsWithAShareOfTheRewards()
        {
            Avatar hero = Play();
            runner.Wait(4f);
            GameAIManager.Instance.AliveGladiators[0].Die(hero, DeathType.Killed);
            hero.ReceiveDamageSource(1000f, null, DamageType.Physical);
            // The hero's death slows time below a quarter of normal speed.
            Assert.True(Time.timeScale < 0.25f);
            WaitFor(() => GameServer.Instance.State == GameServer.StateId.CompletedAndReadyToExit);

            Assert.Equal("你 投 降 了 ", Text("MenuTitle"));
            Assert.Equal("再 试 一 次 ！ ", Text("Retry"));
            Assert.Equal("Retry", SelectorManager.Instance.SelectedButtonForSelector.name);
            // One of three killed: a third of 100 denarii, halved; one star.
            Assert.Equal("1", Text("Killed"));
            // 100 / 3 = 33.33, halved to 16.67 and shown as "16", so the share is rounded down.
            Assert.Equal("16", Text("GoldEarned"));
            PlayerProfile.CampaignData campaign = PlayerProfile.Instance.ActiveCampaign;
            Assert.Equal(1, campaign.GetMatch(PlayerProfile.MatchId.GreekMatch1).TimesLost);
            Assert.Equal(10, campaign.MyGladiator.Experience);

            // Retry plays the same match again.
            runner.Do("Return");
            Assert.Equal(GameServer.StateId.EnteringArena, GameServer.Instance.State);
            Assert.Equal(PlayerProfile.MatchId.GreekMatch1, ArenaBattleGenerator.Instance.ActiveMatch.MatchId);
        }

        [Fact]
        public void R6_ATournamentDefeatEndsInTheMenuAndKeepsTheLionSlot()
        {
            runner.Start("Arena tournament");
            PlayerProfile.Instance.CreateNewCampaign(0, ProfileDifficultyId.Lion, GladiatorRaceId.Greek);
            PlayerProfile.Instance.SaveForUser();
            runner.Wait(3.5f);
            // 1000 damage kills the hero at once, which in a tournament leads to the OutroDeath
            // scene.
            InputManager.Instance.PlayerRef.MyAvatar.ReceiveDamageSource(1000f, null, DamageType.Physical);
            WaitFor(() => Engine.ActiveScene == "OutroDeath");

            runner.Do("Return Return");
            Assert.Equal("MainMenu", Engine.ActiveScene);
            PlayerProfile.Instance.LoadForUser();
            // After the defeat and a reload, the saved campaign is still the Lion one.
            Assert.Equal(ProfileDifficultyId.Lion, PlayerProfile.Instance.Data.Campaign[0].Difficulty);
        }

        [Fact]
        public void R14_ThePortraitShowsTheHerosHealthLevelAndTheLastHit()
        {
            Avatar hero = Play();
            // A Greek hero's blows are 8 % stronger.
            Assert.Equal(8f, hero.Attributes.TotalBonusPercentDamage);
            Assert.Equal("110 / 110", Text("Health"));
            Assert.Equal("1", Text("Level"));
            Assert.Equal("0", Text("Gold"));

            hero.ReceiveDamageSource(55f, null, DamageType.Physical);
            runner.Frames(1);
            UIPortait portrait = UIPortait.Instance;
            Assert.Equal("55 / 110", Text("Health"));
            // The frame around the bars is 210 wide.
            Assert.Equal(210f, portrait.OutBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.x);
            // 55 of 110 health leaves the inner bar at half the outer bar's width.
            Assert.Equal(portrait.OutBar.GetComponent<RectTransform>().rect.width / 2, portrait.InnerBar.GetComponent<RectTransform>().sizeDelta.x);
            Assert.True(portrait.LastHitDamageBar.activeSelf);
        }

        [Fact]
        public void R17_TheCameraGoesToTheArenasCentreAndTheLayersDriftWithIt()
        {
            runner.Start("Arena");
            Transform camera = WorldCameraManager.Instance.CameraRef.transform;
            Transform background = Engine.RootObjects.First(r => r.name == "Background").transform;
            // Before the walk-in moves it, the camera starts left of x = -9.
            Assert.True(camera.position.x < -9f);
            // The stands move at 0.5 of the camera's x and the sky at 0.9, compared to three
            // decimals.
            Assert.Equal(camera.position.x * 0.5f, background.Find("Stands").position.x, 3);
            Assert.Equal(camera.position.x * 0.9f, background.Find("Sky").position.x, 3);

            // The walk-in points the camera at the hero; then the arena camera holds the centre.
            runner.Wait(5f);
            // After 5 seconds the camera rests within 0.05 of (0, 1).
            Assert.True(Vector2.Distance(new Vector2(0, 1), camera.position) < 0.05f);
        }

        [Fact]
        public void R17_TheScreenShowsTheCameraAndLayersFollowingTheHeroIn()
        {
            runner.Start("Arena");
            runner.Wait(2f);
            Vector2 camera = WorldCameraManager.Instance.CameraRef.transform.position;
            string screen = runner.Screen();
            Assert.Contains("camera MainCamera at " + camera, screen);
            // Screen gives the layers' x to two decimals, so the expected text is formatted with
            // F2.
            Assert.Contains("layer Stands at (" + (camera.x * 0.5f).ToString("F2"), screen);
            Assert.Contains("layer Sky at (" + (camera.x * 0.9f).ToString("F2"), screen);
            // Two seconds into the walk-in, the camera is within one unit of the hero's x.
            Assert.True(Mathf.Abs(InputManager.Instance.PlayerRef.MyAvatar.Position.x - camera.x) < 1f);
        }
    }
}
