/*
 * Drives the main menu end to end through a Runner that replays typed keys, gamepad buttons, axes
 * and waits, then reads the screen as text. Menu resets the engine and starts a new Runner on the
 * same data directory at each call, so two calls in one test act as a game restart that keeps the
 * saved profile. Tests cover boot, navigation, the introduction, new and continued campaigns, slot
 * deletion, tournament entry, the outro and the audio lines of the screen text.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// One temporary directory per test instance, shared by every Menu call in that test so
        /// profile files survive each restart.
        /// </summary>
        private readonly string data = Directory.CreateTempSubdirectory("menu").FullName;
        private Runner runner;

        public MenuTests()
        {
            Engine.Reset();
            // Marks the next boot as the first; Menu sets this again before each start.
            UIMainMenu.IsFirstTimeBoot = true;
        }

        /// <summary>Starts the menu and runs the keys typed, returning the screen after them.</summary>
        private string Menu(string keys)
        {
            Engine.Reset();
            UIMainMenu.IsFirstTimeBoot = true;
            runner = new Runner(data);
            runner.Start("MainMenu");
            runner.Wait(0.5f);
            // Key strings are space-separated tokens such as key names, "wait seconds", "pad",
            // "axis name value" and "near building", and the test requires Do to return null for
            // them.
            Assert.Null(runner.Do(keys));
            return runner.Screen();
        }

        private static PlayerProfile Profile
        {
            get { return PlayerProfile.Instance; }
        }

        [Fact]
        public void M1_BootLoadsTheProfileSelectsTheFirstButtonPlaysMusicAndDressesTheGladiator()
        {
            string screen = Menu("wait 1.5");
            Assert.Contains("selected: PlayButton", screen);
            Assert.True(Profile.IsProfileReady);
            // The 1.5 second boot wait has to cover profile load, music start and dressing the
            // avatar.
            Assert.Equal("MainMenuMusic", AudioManager.Instance.MusicSource.clip.name);
            Assert.True(AudioManager.Instance.MusicSource.isPlaying);
            AvatarClothesSystem clothes = UIMainMenu.Instance.Gladiator.GetComponentInParent<AvatarClothesSystem>();
            Assert.Equal("weapon/Gladius", clothes.GetSlot("Weapon").ShownAttachment.Name);
        }

        [Fact]
        public void M2_KeysAndPadMoveTheSelectorOpenOptionsScrollCreditsAndQuit()
        {
            Assert.Contains("selected: IntroductionButton", Menu("DownArrow"));
            runner.Do("Escape");
            Assert.True(OptionsManager.Instance.IsVisible());
            // K is pressed while options are open, before Escape closes them.
            runner.Do("K Escape");
            Assert.False(OptionsManager.Instance.IsVisible());

            // From IntroductionButton, two more DownArrow steps and Return open the credits, and
            // the one-second wait lets the scroll reach ScrollToCreditsPosition.
            runner.Do("DownArrow DownArrow Return wait 1");
            Assert.Contains("[CreditsText]", runner.Screen());
            Assert.Equal(UIMainMenu.Instance.ScrollToCreditsPosition, UIMainMenu.Instance.MenuScrollObject.transform.position);
            runner.Do("Escape wait 1");
            Assert.DoesNotContain("[CreditsText]", runner.Screen());

            // Pressing a joystick button registers the primary gamepad, and the same press opens
            // the credits again from the button still selected.
            runner.Do("pad JoystickButton0 wait 1");
            Assert.NotNull(GamepadManager.Instance.PrimaryGamepad);
            Assert.Contains("[CreditsText]", runner.Screen());
            // JoystickButton1 backs out, then pushing axis 7 to -1 and releasing it moves the
            // selection to ExitButton.
            runner.Do("JoystickButton1 wait 1 axis P1_AXIS_7 -1 axis P1_AXIS_7 0");
            Assert.Contains("selected: ExitButton", runner.Screen());
            runner.Do("Return");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void M2_IntroductionShowsItsPagesAndReturnsToTheMenuWhoseKeysWork()
        {
            Menu("DownArrow Return");
            Assert.Contains("[StoryText] A slave is sold to the arena.", runner.Screen());
            runner.Do("Return");
            Assert.Contains("[StoryText] Win the crowd, and win your freedom.", runner.Screen());
            // The second Return leaves the introduction, and after the wait the menu accepts
            // DownArrow again.
            runner.Do("Return wait 1.5 DownArrow");
            Assert.Equal("MainMenu", Engine.ActiveScene);
            Assert.Contains("selected: IntroductionButton", runner.Screen());
        }

        [Fact]
        public void M3_NewCampaignIsCreatedSavedAndShownInItsSlot()
        {
            // Five Returns from boot start a new Normal campaign in the first slot and reach the
            // Intro scene.
            Menu("Return Return Return Return Return wait 1.5");
            Assert.Equal("Intro", Engine.ActiveScene);
            runner.Do("Return Return");
            Assert.Equal("Arena", Engine.ActiveScene);
            Assert.Equal(ProfileDifficultyId.Normal, Profile.ActiveCampaign.Difficulty);
            Assert.True(Profile.ActiveCampaign.PlayedFirstMatch);
            Assert.True(File.Exists(Path.Combine(data, "playerProfile.bin")));

            // A fresh boot reads the saved profile, so the slot shows Normal with 0% progress.
            Assert.Contains("[Slot1State] Normal - 0%", Menu("Return Return"));
        }

        [Fact]
        public void M4_ContinuingAUsedSlotLoadsTheVillage()
        {
            Menu("Return Return Return Return Return wait 1.5");
            // The second boot continues the used slot with three Returns instead of creating a
            // campaign.
            Menu("Return Return Return wait 1.5");
            Assert.Equal("Village", Engine.ActiveScene);
            Assert.Equal(VillageActionsManager.ArriveAtCityFromWhereId.FromMainMenu, VillageActionsManager.ArriveId);
        }

        [Fact]
        public void Village_NearPutsTheAvatarByABuildingOfTheVillageTheMenuLoads()
        {
            Menu("Return Return Return Return Return wait 1.5");
            // Continuing into the village and standing near the GeneralStore brings up its prompt.
            Assert.Contains("[GeneralStorePrompt]", Menu("Return Return Return wait 1.5 near GeneralStore"));
            runner.Do("Return");
            Assert.True(GeneralStoreBuilding.Instance.IsOpen);
            // near without a building name is expected to leave the prompt hidden.
            runner.Do("wait 1 Escape near");
            Assert.DoesNotContain("[GeneralStorePrompt]", runner.Screen());
        }

        [Fact]
        public void A1_TheScreenShowsTheMusicPlayingAndTheSoundsSinceTheLastPrint()
        {
            string screen = Menu("wait 1.5 DownArrow");
            Assert.Contains("music: MainMenuMusic, volume 1.00", screen);
            Assert.Contains("sounds: UISelectorMove", screen);
            // The sounds line lists only sounds played since the previous print, so an immediate
            // second print has none.
            Assert.DoesNotContain("sounds:", runner.Screen());
        }

        [Fact]
        public void M5_DeletingASlotAsksFirstAndCancelKeepsIt()
        {
            Menu("Return Return Return Return Return wait 1.5");
            // Delete asks first; Return on the default choice cancels, so the slot is still there
            // after a restart.
            Assert.Contains("[Slot1State] Normal - 0%", Menu("Return Return Delete Return"));
            Assert.NotNull(Profile.Data.Campaign[0]);
            // DownArrow picks the other choice and Return confirms; LoadForUser then shows the
            // deletion reached disk.
            string screen = Menu("Return Return Delete DownArrow Return");
            Assert.Contains("[Slot1State] Empty", screen);
            Profile.LoadForUser();
            Assert.True(Profile.IsCampaignSlotEmpty(0));
        }

        [Fact]
        public void M6_TournamentLoadsTheTournamentArenaWithTheChosenClassAndNoCampaign()
        {
            // These choices lead to the tournament and the TridentAndNet class, and no campaign
            // becomes active.
            Menu("Return DownArrow Return DownArrow Return wait 1.5");
            Assert.Equal("Arena tournament", Engine.ActiveScene);
            Assert.Null(Profile.ActiveCampaign);
            Assert.Equal(AlsaRa.Server.Triggers.TournamentManagerTrigger.GladiatorClassID.TridentAndNet, AlsaRa.Server.Triggers.TournamentManagerTrigger.PrimaryHeroClassId);
        }

        [Fact]
        public void O1_OutroPagesOnShowsTheScoreDeletesTheLionSlotAndLeaves()
        {
            // A Lion campaign is created in the first slot without waiting for the Intro scene.
            Menu("Return Return Return DownArrow Return Return");
            Assert.Equal(ProfileDifficultyId.Lion, Profile.ActiveCampaign.Difficulty);
            Profile.ActiveCampaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { BestScoreSoFar = 120 });
            Profile.ActiveCampaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { BestScoreSoFar = 30 });
            // Scores add up across attempted matches: 120 + 30 = 150, and reaching the outro
            // empties the Lion slot.
            Engine.LoadScene("Outro");
            runner.Frames(1);
            Assert.Contains("[FinalScore] Final Score: 150", runner.Screen());
            Assert.True(Profile.IsCampaignSlotEmpty(0));
            runner.Do("wait 2");
            UIStoryboardAnimation page = Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<UIStoryboardAnimation>()).Single();
            // Two seconds in, the first story image is scaled to about 1.1.
            Assert.InRange(page.StoryScaleAnimations[0].ImageRef.transform.localScale.x, 1.09f, 1.11f);

            runner.Do("Return Return");
            Assert.Equal("MainMenu", Engine.ActiveScene);
        }
    }
}
