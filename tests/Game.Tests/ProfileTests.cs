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

        private static PlayerProfile LoadProfile()
        {
            Engine.Reset();
            PlayerProfile profile = new GameObject("profile").AddComponent<PlayerProfile>();
            profile.LoadForUser();
            return profile;
        }

        [Fact]
        public void Profile_SaveAndLoadRoundTripThenDelete()
        {
            PlayerProfile profile = LoadProfile();
            Assert.True(profile.IsProfileReady);
            profile.CreateNewCampaign(1, ProfileDifficultyId.Lion, GladiatorRaceId.African);
            profile.PlayCampaign(1);
            PlayerProfile.CampaignData campaign = profile.ActiveCampaign;
            campaign.Dinari = 250;
            campaign.UpgradedSkills.AddRange(new[] { new AssetId(7), new AssetId(7) });
            campaign.MyGladiator.AmuletWearing = ArtifactAmuletOfEgyptId.ExtraGoldAmulet;
            campaign.AmuletLeveling.Add(new PlayerProfile.AmuletData { Id = ArtifactAmuletOfEgyptId.ExtraGoldAmulet, StarsCollected = 5 });
            profile.SaveForUser();

            profile = LoadProfile();
            campaign = profile.Data.Campaign[1];
            Assert.True(profile.IsCampaignSlotEmpty(0));
            Assert.Equal(ProfileDifficultyId.Lion, campaign.Difficulty);
            Assert.Equal(GladiatorRaceId.African, campaign.MyGladiator.Race);
            Assert.Equal(250, campaign.Dinari);
            Assert.Equal(2, campaign.GetAbilityLevel(new AssetId(7)));
            Assert.True(campaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet));
            ArtifactLevelingConfiguration amulet = campaign.AmuletLeveling[0];
            Assert.Equal(5, amulet.StarsCollected);

            profile.PlayCampaign(1);
            Assert.Equal(1, profile.GetActiveCampaignSlotIndex());
            profile.DeleteCampaign(1);
            profile.SaveForUser();
            Assert.True(LoadProfile().IsCampaignSlotEmpty(1));
        }

        [Fact]
        public void Campaign_SkillPointsMatchesAndUnlocks()
        {
            PlayerProfile.CampaignData campaign = new PlayerProfile.CampaignData();
            campaign.MyGladiator.StatPoints = 2;
            campaign.UpgradedSkills.AddRange(new[] { new AssetId(1), new AssetId(2), new AssetId(1) });
            Assert.Equal(-1, campaign.GetSkillPointsAvailable());
            Assert.Equal(new[] { new AssetId(1), new AssetId(2) }, campaign.GetAllSkillsLearned());

            campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, TimesLost = 1 });
            Assert.False(campaign.IsCrowdUnlocked());
            campaign.AttemptedMatches[0].TimesVictorious = 1;
            campaign.AttemptedMatches[0].StarRating = 3;
            Assert.True(campaign.IsCrowdUnlocked());
            Assert.False(campaign.IsAmuletsUnlocked());
            campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { StarRating = 12 });
            Assert.True(campaign.IsAmuletsUnlocked());

            campaign.MyGladiator.Level = 2;
            campaign.MyGladiator.Experience = 200;
            Assert.Equal(0.5f, campaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel());
        }
    }
}
