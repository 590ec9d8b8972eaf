/*
 * Opens each village building with a prepared campaign and drives it by keys through one Runner
 * per test, checking profile changes, tooltip texts, sounds and what is saved. Open applies the
 * set-up after the scene starts and before Return opens the building, so the building sees that
 * state when it opens. The helpers read a named text, the last one-shot sound and an ability level
 * by prefab name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VillageTests
    {
        /// <summary>
        /// A new temporary data directory for each test instance.
        /// </summary>
        private readonly Host.Runner runner = new Host.Runner(Directory.CreateTempSubdirectory().FullName);

        public VillageTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Loads the village with the building in range, sets up the campaign, opens the building.
        /// </summary>
        private PlayerProfile.CampaignData Open(string building, Action<PlayerProfile.CampaignData> setUp)
        {
            Host.Runner.SceneArgument = building;
            runner.Start("Village");
            PlayerProfile.CampaignData campaign = PlayerProfile.Instance.ActiveCampaign;
            setUp(campaign);
            runner.Do("Return wait 0.5");
            return campaign;
        }

        private string Text(string name)
        {
            // Returns the first TextMeshProUGUI with that object name among all root objects;
            // First throws if none matches.
            return Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<TMPro.TextMeshProUGUI>()).First(t => t.name == name).text;
        }

        private static string LastSound()
        {
            // Name of the most recent clip played on the one-off source; Last throws if nothing
            // has played.
            return AudioManager.Instance.OneOffSource.oneShots.Last().name;
        }

        private static int Level(PlayerProfile.CampaignData campaign, string ability)
        {
            // Finds the ability prefab under "Abilities/" and reads the campaign's level for its
            // asset id.
            return campaign.GetAbilityLevel(GameDataManager.Instance.PrefabDatabaseRef.GetPrefab("Abilities/" + ability).UniqueAssetId);
        }

        [Fact]
        public void V1_AmuletStoreShowsLevelsFromStarsAndEquips()
        {
            PlayerProfile.CampaignData campaign = Open("AmuletStore", c =>
            {
                // Three stars in each of the first 14 matches give 42 stars, which the tooltips
                // below reflect.
                foreach (PlayerProfile.MatchId id in Enum.GetValues(typeof(PlayerProfile.MatchId)).Cast<PlayerProfile.MatchId>().Take(14))
                {
                    c.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = id, StarRating = 3, TimesVictorious = 1 });
                }
                c.UpgradedSkills.AddRange(new[] { new AssetId(1), new AssetId(2) });
                c.MyGladiator.StatPoints = 1;
            });
            Assert.Equal("Amulet of Gold", Text("TooltipTitle"));
            Assert.Contains("+16%", Text("TooltipText"));
            Assert.Contains("4/8", Text("TooltipText"));

            // Moving right and pressing Return equips BonusSkillPoint and marks its tooltip
            // Active.
            runner.Do("RightArrow Return");
            Assert.Equal(ArtifactAmuletOfEgyptId.BonusSkillPoint, campaign.MyGladiator.AmuletWearing);
            Assert.EndsWith("Active</color>", Text("TooltipText"));
            Assert.Equal("BonusSkillPoint", AmuletStoreBuilding.Instance.ActiveItemGraphicUI.transform.parent.name);

            // With 1 stat point and 2 upgraded skills the test expects the amulet's extra points
            // minus one, i.e. 1 + extra − 2.
            Assert.Equal(AmuletStoreBuilding.GetExtraSkillPointsForAmulet() - 1, campaign.GetSkillPointsAvailable());

            // Switching back to ExtraGoldAmulet loses the bonus point and drops the later skill,
            // and leaving saves the choice, as the reload shows.
            runner.Do("LeftArrow Return Escape");
            Assert.Equal(new[] { new AssetId(1) }, campaign.UpgradedSkills);
            PlayerProfile.Instance.LoadForUser();
            Assert.Equal(ArtifactAmuletOfEgyptId.ExtraGoldAmulet, PlayerProfile.Instance.Data.Campaign[0].MyGladiator.AmuletWearing);
        }

        [Fact]
        public void V1_OnlyEveryAmuletAtItsHighestLevelEarnsTheGodsFavour()
        {
            PlayerProfile.MatchId[] matches = Enum.GetValues(typeof(PlayerProfile.MatchId)).Cast<PlayerProfile.MatchId>().ToArray();
            // 66 stars raise the skill point amulet to its highest level, and no other.
            PlayerProfile.CampaignData campaign = Open("AmuletStore", c => c.AttemptedMatches.AddRange(matches.Take(22).Select(id => new PlayerProfile.CompletedMatchData { Id = id, StarRating = 3, TimesVictorious = 1 })));
            Assert.DoesNotContain(Achievement.FAVORGODS_ACH, SteamAchievements.Instance.Unlocked);

            runner.Do("Escape");
            // Escape closes the store so Return reopens it with every remaining match added, and
            // the achievement is checked on that opening.
            campaign.AttemptedMatches.AddRange(matches.Skip(22).Select(id => new PlayerProfile.CompletedMatchData { Id = id, StarRating = 3, TimesVictorious = 1 }));
            runner.Do("Return wait 0.5");
            Assert.Contains(Achievement.FAVORGODS_ACH, SteamAchievements.Instance.Unlocked);
        }

        [Fact]
        public void V1_LockedAmuletStoreDoesNotOpen()
        {
            // With no stars the store stays shut, plays UIError and its prompt shows a question
            // mark.
            Open("AmuletStore", c => { });
            Assert.False(AmuletStoreBuilding.Instance.IsOpen);
            Assert.Equal("UIError", LastSound());
            Assert.Contains("?", Text("AmuletStorePrompt"));
        }

        [Fact]
        public void V2_CombatTrainingLearnsUpgradesAndUnlearns()
        {
            // Level 3 with two stat points; the first slot selected is Push.
            PlayerProfile.CampaignData campaign = Open("CombatTraining", c => { c.MyGladiator.Level = 3; c.MyGladiator.StatPoints = 2; });
            Assert.Equal("Push", Text("TooltipTitle"));
            // A passive names no key.
            Assert.EndsWith("Passive", Text("TooltipText"));

            // Two Returns spend both points, raising Push to level 2.
            runner.Do("Return Return");
            Assert.Equal(2, Level(campaign, "Push"));
            Assert.Equal("无 技 能 点 可 用 ", Text("TooltipWarning"));
            // A third Return is refused with the UIError sound.
            runner.Do("Return");
            Assert.Equal(2, Level(campaign, "Push"));
            Assert.Equal("UIError", LastSound());

            runner.Do("I");
            Assert.Equal(1, Level(campaign, "Push"));
            runner.Do("RightArrow RightArrow Return Escape");
            Assert.Equal(1, Level(campaign, "Stun"));
            Assert.Contains("Combat Training", Text("CombatTrainingPrompt"));
            PlayerProfile.Instance.LoadForUser();
            // Each level is one entry in UpgradedSkills, so Push 1 plus Stun 1 saves two entries.
            Assert.Equal(2, PlayerProfile.Instance.Data.Campaign[0].UpgradedSkills.Count);
        }

        [Fact]
        public void V2_LockedAndRequiredSkillsAreRefused()
        {
            PlayerProfile.CampaignData campaign = Open("CombatTraining", c => { c.MyGladiator.Level = 3; c.MyGladiator.StatPoints = 5; });

            // Stun needs Push, which is not learned, so it stays at 0 and the warning names Push.
            runner.Do("RightArrow RightArrow Return");
            Assert.Equal(0, Level(campaign, "Stun"));
            Assert.Equal("<size=34>Requires the following abilities</size>\nPush", Text("TooltipWarning"));

            // The next skill is refused because of its level, so nothing is learned and the
            // selected slot shows grayscale and a lock.
            runner.Do("RightArrow Return");
            Assert.Empty(campaign.UpgradedSkills);
            Assert.Equal("需 要 等 级 5", Text("TooltipWarning"));
            UIAbilityBrowserSlot locked = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>();
            Assert.Equal("GrayscaleShader", locked.IconRef.material.shader.name);
            Assert.True(locked.LockedIcon.activeSelf);
        }

        [Fact]
        public void V3_GeneralStoreSellsChargesForDinari()
        {
            PlayerProfile.CampaignData campaign = Open("GeneralStore", c =>
            {
                c.Dinari = 70;
                c.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, TimesVictorious = 1 });
            });

            runner.Do("Return");
            // The purchase costs 50 dinari here, 70 → 20, and gives four charges.
            Assert.Equal(20, campaign.Dinari);
            Assert.Equal(4, campaign.MyGladiator.GeneralStoreItemCharges);
            Assert.Equal(132064020524012284, campaign.MyGladiator.GeneralStoreItem.Id);
            Assert.Equal("Purchase", LastSound());
            // With 20 left, another purchase is already flagged as unaffordable.
            Assert.Equal("Not enough dinari", Text("TooltipWarning"));

            campaign.MyGladiator.GeneralStoreItemCharges = 1;
            // Even with charges down to 1, Return buys nothing, since 20 dinari is not enough.
            runner.Do("Return");
            Assert.Equal(1, campaign.MyGladiator.GeneralStoreItemCharges);

            // The gamepad moves to the next item, which needs Greek Match2 won, and the earlier
            // item stays equipped.
            runner.Do("pad JoystickButton0 axis P1_AXIS_6 1 axis P1_AXIS_6 0 JoystickButton0");
            Assert.Equal("UIError", LastSound());
            Assert.Equal("Unlocks after Greek Match2", Text("TooltipWarning"));
            Assert.Equal(132064020524012284, campaign.MyGladiator.GeneralStoreItem.Id);
        }

        [Fact]
        public void V4_ArmourSlotShowsLockAndGrayscale()
        {
            PlayerProfile.CampaignData campaign = Open("GeneralStore", c => { });
            UIHeroArmorSlot[] slots = Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<UIHeroArmorSlot>()).ToArray();
            // The first armour slot shows its icon, and the second starts locked.
            Assert.True(slots[0].IconRef.gameObject.activeSelf);
            Assert.True(slots[1].LockedIcon.activeSelf);

            campaign.PurchasedEquipment.Add(slots[0].Skin.UniqueAssetId);
            // Marking the first slot's skin as purchased and reopening the store unlocks the
            // second slot.
            runner.Do("Escape Return");
            Assert.False(slots[1].LockedIcon.activeSelf);
            Assert.True(slots[1].IconRef.gameObject.activeSelf);

            // Grayscale swaps in a material carrying the icon's texture and turns the shadow off;
            // disabling clears the material and turns the shadow back on.
            slots[1].EnableGrayscale();
            Assert.Equal("GrayscaleShader", slots[1].IconRef.material.shader.name);
            Assert.Same(slots[1].IconRef.texture, slots[1].IconRef.material.mainTexture);
            Assert.False(slots[1].IconRef.GetComponent<Shadow>().enabled);
            slots[1].DisableGrayscale();
            Assert.Null(slots[1].IconRef.material);
            Assert.True(slots[1].IconRef.GetComponent<Shadow>().enabled);
        }
    }
}
