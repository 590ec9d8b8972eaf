/*
 * Plays whole scenes through a Runner that starts scenes, waits game time and sends keys, then
 * checks crowd favour, the ultimate bar, the tournament upgrade screen and waves, and the
 * multiplayer start. Replay marks the first Greek match as already won, gives the gladiator the
 * ultimate and reloads the arena so the crowd takes part. Thrown counts gold bags under the ground
 * items root, inactive ones included, and Please applies one crowd pleasure a given number of
 * times. The engine is reset per test, and each test instance gets its own runner folder.
 */
using System.IO;
using System.Linq;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CrowdTests
    {
        /// <summary>
        /// Initialised once per test instance, so each test gets its own temp folder.
        /// </summary>
        private readonly Runner runner = new Runner(Directory.CreateTempSubdirectory("crowd").FullName);

        public CrowdTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// The arena played again once its match was won (the crowd comes with that win), by a
        /// gladiator who holds Ares' ultimate; returns the hero once the first wave counts down.
        /// </summary>
        private Avatar Replay()
        {
            // Start comes first so a profile and active campaign exist; the campaign is then
            // edited and the arena loaded again so the scene reads the edits.
            runner.Start("Arena");
            PlayerProfile.CampaignData campaign = PlayerProfile.Instance.ActiveCampaign;
            campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, TimesVictorious = 1 });
            campaign.MyGladiator.UltimateAbility = new AssetId(131866286411001163);
            Engine.LoadScene("Arena");
            runner.Wait(3.5f);
            return InputManager.Instance.PlayerRef.MyAvatar;
        }

        private static int Thrown()
        {
            return ZoneManager.Instance.GroundItemsRoot.GetComponentsInChildren<GoldBagLoot>(true).Length;
        }

        private static void Please(int times, CrowdPleasureId id = CrowdPleasureId.PitHole)
        {
            for (int i = 0; i < times; i++)
            {
                ArenaCrowndManager.Instance.ModifyCrowdPleasure(id);
            }
        }

        [Fact]
        public void R7_KillsAndTrapsWinFavourTheBarAndFaceFollowAndTheUltimateRunsOut()
        {
            Avatar hero = Replay();
            ArenaCrowndManager crowd = ArenaCrowndManager.Instance;
            UIUltimate bar = UIUltimate.Instance;
            Assert.Equal("Ares", bar.IsUltimateAvailableIcon.GetComponent<RawImage>().texture.name);
            // Pressed with no favour, Q does not fire the ultimate.
            runner.Do("Q");
            Assert.False(hero.UsedUltimate);

            runner.Wait(4f);
            // A copy is walked, so deaths don't change the sequence being enumerated.
            foreach (Creature recruit in GameAIManager.Instance.AliveGladiators.ToArray())
            {
                recruit.Die(hero, DeathType.Killed);
            }
            // The kills give 8 favour, and the hero gains the same score bonus.
            Assert.Equal(8f, crowd.CrowndFavor);
            Assert.Equal(8, hero.ScoreBonus);
            Please(3);
            runner.Wait(1f);
            Assert.Equal("Calm", bar.HappyFaceObject.GetComponent<RawImage>().texture.name);
            // Three pit holes on top of the kills fill the bar between 0.25 and 0.38, with the
            // Calm face.
            Assert.InRange(bar.InnerBar.GetComponent<Image>().fillAmount, 0.25f, 0.38f);

            // Q now fires; the bar turns the active colour and shows full.
            runner.Do("Q");
            Assert.True(hero.UsedUltimate);
            Assert.Equal(bar.CrowdBarUltimateACtiveColor, bar.InnerBar.GetComponent<Image>().color);
            Assert.InRange(bar.InnerBar.GetComponent<Image>().fillAmount, 0.99f, 1f);
            // Ten seconds later the ultimate timer is cleared and the bar hidden.
            runner.Wait(10f);
            Assert.Null(crowd.IsUltimateActiveTimer);
            Assert.False(bar.Root.activeSelf);
        }

        [Fact]
        public void R15_AfterAWaveTheUpgradeScreenSpendsPointsAndTheTournamentsWavesUnlockItsAchievements()
        {
            // The class is chosen before the tournament starts; the hero begins with 140 max
            // health.
            TournamentManagerTrigger.PrimaryHeroClassId = TournamentManagerTrigger.GladiatorClassID.SwordAndShield;
            runner.Start("Arena tournament");
            runner.Wait(8f);
            Avatar hero = InputManager.Instance.PlayerRef.MyAvatar;
            Assert.Null(PlayerProfile.Instance.ActiveCampaign);
            Assert.Equal(140f, hero.Attributes.MaxHealth);
            GameAIManager.Instance.AliveGladiators.Single().Die(hero, DeathType.Killed);
            runner.Wait(1.5f);
            UIUpgradeGladiatorForTournament upgrade = UIUpgradeGladiatorForTournament.Instance;
            Assert.True(upgrade.IsVisible());
            Assert.Equal("技 能 点 ： 1", upgrade.PointsRemaining[0].GetComponent<Text>().text);

            // These keys pick the armour upgrade and confirm it, spending the one point: max
            // health goes from 140 to 160.
            runner.Do("S I");
            Assert.Equal("升 级 盔 甲 ", upgrade.TooltipTitle.GetComponent<TMPro.TextMeshProUGUI>().text);
            runner.Do("Return Return");
            Assert.Equal("技 能 点 ： 0", upgrade.PointsRemaining[0].GetComponent<Text>().text);
            runner.Do("Escape wait 0.5");
            Assert.False(upgrade.IsVisible());
            Assert.Equal(160f, hero.Attributes.MaxHealth);

            GladiatorWaveManagerTrigger waves = ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
            // Each 0.1 s step kills every active gladiator and closes the upgrade screen when
            // shown, until wave 11 or 3000 steps.
            for (int step = 0; step < 3000 && waves.Wave < 11; step++)
            {
                GameAIManager.Instance.AliveGladiators.Where(g => g.gameObject.activeInHierarchy).ToList().ForEach(g => g.Die(hero, DeathType.Killed));
                runner.Do(upgrade.IsVisible() ? "Escape wait 0.1" : "wait 0.1");
            }
            // The three achievements must be among those unlocked.
            Assert.Subset(SteamAchievements.Instance.Unlocked, new[] { Achievement.TOURNAMENT_WAVE5, Achievement.TOURNAMENT_WAVE10, Achievement.TOURNAMENT_MURMILLO_WIN }.ToHashSet());
        }

        [Fact]
        public void R16_TheMultiplayerHeroWearsTheTriggersGearWalksInAndFights()
        {
            runner.Start("Arena multiplayer");
            runner.Wait(3.5f);
            Avatar hero = InputManager.Instance.PlayerRef.MyAvatar;
            Assert.Equal(GameServer.StateId.Playing, GameServer.Instance.State);
            // The hero starts at (−3,−1) with the trigger's gear stats; J then starts an attack.
            Assert.Equal(new Vector2(-3, -1), hero.Position);
            Assert.Equal(110f, hero.Attributes.MaxHealth);
            Assert.Equal(9f, hero.Attributes.MinDamage);
            Assert.Equal(70f, hero.Attributes.ShieldDamageBlockPercentageMax);
            runner.Do("J");
            Assert.Equal(StateId.Attack, hero.State);
        }

        [Fact]
        public void FavourStaysWithinItsBoundsAndEachThresholdPaysOnce()
        {
            Replay();
            ArenaCrowndManager crowd = ArenaCrowndManager.Instance;
            Please(1, CrowdPleasureId.HeroFallDown);
            // Favour does not drop below 0.
            Assert.Equal(0f, crowd.CrowndFavor);

            Please(12);
            // Twelve pit holes reach the cap of 100, with three or four bags thrown on the way.
            Assert.Equal(100f, crowd.CrowndFavor);
            int drops = Thrown();
            Assert.InRange(drops, 3, 4);
            // Dropping and rising back through the thresholds throws no further bags.
            Please(1, CrowdPleasureId.Exhausted);
            Please(2);
            Assert.Equal(drops, Thrown());
        }

        [Fact]
        public void TheGodsAmuletLengthensTheUltimateAndAfterItFavourStillMovesButTheCrowdDropsNothing()
        {
            Replay();
            PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing = ArtifactAmuletOfEgyptId.ExtraTimeForGods;
            Please(3);
            runner.Do("Q");
            // With the amulet the ultimate timer starts between 10.4 and 10.5 s.
            Assert.InRange(ArenaCrowndManager.Instance.IsUltimateActiveTimer.Value, 10.4f, 10.5f);
            Please(8);
            Assert.Equal(100f, ArenaCrowndManager.Instance.CrowndFavor);
            // After the ultimate, favour still climbs to 100 but no bag is thrown.
            Assert.Equal(0, Thrown());
        }

        [Fact]
        public void ATauntWithTheCrowdsFavourThrowsGiftsAStatueAndStonesThenCostsFavour()
        {
            Avatar hero = Replay();
            hero.CreateAbilityOnFirstAvailableMemorySlot(GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(CrowdContent.TauntId).LoadComponentFromGameObject<AbilityData>());
            runner.Wait(4f);
            Please(10);
            int drops = Thrown();
            // The taunt costs favour, down to 80, and throws at least two more bags; two seconds
            // later at least one gladiator is hurt.
            runner.Do("K");
            Assert.Equal(80f, ArenaCrowndManager.Instance.CrowndFavor);
            Assert.True(Thrown() >= drops + 2);
            runner.Wait(2f);
            Assert.Contains(GameAIManager.Instance.AliveGladiators, g => g.Attributes.Health < g.Attributes.MaxHealth);
        }
    }
}
