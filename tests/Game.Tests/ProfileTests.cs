/*
 * Saves a Lion campaign with a repeated skill and an amulet, reloads it through a fresh engine,
 * and checks the values read back and the experience fraction.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProfileTests
    {
        public ProfileTests()
        {
            Engine.Reset();
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        }

        /// <summary>
        /// Resets the engine before loading, so a second call sees only what was saved to disk.
        /// </summary>
        private static PlayerProfile LoadProfile()
        {
            Engine.Reset();
            PlayerProfile profile = new GameObject("profile").AddComponent<PlayerProfile>();
            profile.LoadForUser();
            return profile;
        }

        [Fact]
        public void Profile_AmuletStarsAreReadBackAsTheLevelingConfigurationAndSkillsCountPerLevel()
        {
            PlayerProfile profile = LoadProfile();
            profile.CreateNewCampaign(1, ProfileDifficultyId.Lion, GladiatorRaceId.African);
            PlayerProfile.CampaignData campaign = profile.Data.Campaign[1];
            // The same skill id twice counts as level 2 but is listed once among learned skills.
            campaign.UpgradedSkills.AddRange(new[] { new AssetId(7), new AssetId(7) });
            campaign.AmuletLeveling.Add(new PlayerProfile.AmuletData { Id = ArtifactAmuletOfEgyptId.ExtraGoldAmulet, StarsCollected = 5 });
            profile.SaveForUser();

            campaign = LoadProfile().Data.Campaign[1];
            ArtifactLevelingConfiguration amulet = campaign.AmuletLeveling[0];
            Assert.Equal(5, amulet.StarsCollected);
            Assert.Equal(2, campaign.GetAbilityLevel(new AssetId(7)));
            Assert.Equal(new[] { new AssetId(7) }, campaign.GetAllSkillsLearned());

            // Level 2 with 200 experience is asserted to be halfway, 0.5, to the next level.
            campaign.MyGladiator.Level = 2;
            campaign.MyGladiator.Experience = 200;
            Assert.Equal(0.5f, campaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel());
        }
    }
}
