using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's save: three campaign slots and the intro flag, read and written with
/// AbstractStorage to its own file in Application.persistentDataPath. ActiveCampaign is the slot
/// being played (null in a tournament).
/// </summary>
public class PlayerProfile : SingletonMonoBehaviour<PlayerProfile>
{
    /// <summary>
    /// The campaign matches, twelve per chapter. The number after the chapter name is the match's
    /// place in its chapter.
    /// </summary>
    public enum MatchId
    {
        GreekMatch1, GreekMatch2, GreekMatch3, GreekMatch4, GreekMatch5, GreekMatch6, GreekMatch7, GreekMatch8, GreekMatch9, GreekMatch10, GreekMatch11, GreekMatch12,
        AfrikanMatch1, AfrikanMatch2, AfrikanMatch3, AfrikanMatch4, AfrikanMatch5, AfrikanMatch6, AfrikanMatch7, AfrikanMatch8, AfrikanMatch9, AfrikanMatch10, AfrikanMatch11, AfrikanMatch12,
        RomanMatch1, RomanMatch2, RomanMatch3, RomanMatch4, RomanMatch5, RomanMatch6, RomanMatch7, RomanMatch8, RomanMatch9, RomanMatch10, RomanMatch11, RomanMatch12
    }

    /// <summary>
    /// The amulet ids as the profile names them; they are the amulet store's ids.
    /// </summary>
    public static class AmuletId
    {
        public const ArtifactAmuletOfEgyptId None = ArtifactAmuletOfEgyptId.None;
    }

    /// <summary>
    /// The stars an amulet has collected while worn; one entry per amulet.
    /// </summary>
    public class AmuletData : ArtifactLevelingConfiguration
    {
    }

    /// <summary>
    /// The record of a match fought at least once: best score, best stars, wins and losses.
    /// </summary>
    public class CompletedMatchData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public MatchId Id;
        [AbstractStorageField]
        public int BestScoreSoFar;
        [AbstractStorageField]
        public int StarRating;
        [AbstractStorageField]
        public int TimesVictorious;
        [AbstractStorageField]
        public int TimesLost;
    }

    /// <summary>
    /// One campaign slot: the gladiator, money, matches fought and what was learned and bought.
    /// </summary>
    public class CampaignData : IAbstractStorageDataClass
    {
        /// <summary>
        /// Total stars at which the amulet store opens: the minimum stars of every amulet.
        /// </summary>
        public const int StarsToUnlockAmulets = 15;

        [AbstractStorageField]
        public GladiatorDataStruct MyGladiator = new GladiatorDataStruct();
        [AbstractStorageField]
        public ProfileDifficultyId Difficulty;
        [AbstractStorageField]
        public int Dinari;
        [AbstractStorageField]
        public int LionModeLives;
        [AbstractStorageField]
        public bool PlayedFirstMatch;
        [AbstractStorageField]
        public TempleGodId GodBonusId;
        [AbstractStorageField]
        public string Pet;
        [AbstractStorageField]
        public List<PetFoodBonusId> PetBonuses = new List<PetFoodBonusId>();
        [AbstractStorageField]
        public List<CompletedMatchData> AttemptedMatches = new List<CompletedMatchData>();
        /// <summary>
        /// One entry per skill point spent: an ability appears once per level learned.
        /// </summary>
        [AbstractStorageField]
        public List<AssetId> UpgradedSkills = new List<AssetId>();
        [AbstractStorageField]
        public List<AssetId> PurchasedEquipment = new List<AssetId>();
        [AbstractStorageField]
        public List<AmuletData> AmuletLeveling = new List<AmuletData>();

        /// <summary>
        /// The record of the match, or null when it was never fought.
        /// </summary>
        public CompletedMatchData GetMatch(MatchId id)
        {
            for (int i = 0; i < AttemptedMatches.Count; i++)
            {
                if (AttemptedMatches[i].Id == id)
                {
                    return AttemptedMatches[i];
                }
            }
            return null;
        }

        /// <summary>
        /// True once the match has been won at least once.
        /// </summary>
        public bool IsMatchCompleted(MatchId id)
        {
            CompletedMatchData match = GetMatch(id);
            return match != null && match.TimesVictorious > 0;
        }

        public int GetTotalStarsAchieved()
        {
            int stars = 0;
            for (int i = 0; i < AttemptedMatches.Count; i++)
            {
                stars += AttemptedMatches[i].StarRating;
            }
            return stars;
        }

        /// <summary>
        /// The level learned: how many times the ability was upgraded, 0 when never.
        /// </summary>
        public int GetAbilityLevel(AssetId ability)
        {
            int level = 0;
            for (int i = 0; i < UpgradedSkills.Count; i++)
            {
                if (UpgradedSkills[i] == ability)
                {
                    level++;
                }
            }
            return level;
        }

        /// <summary>
        /// Each learned ability once, in the order first learned.
        /// </summary>
        public List<AssetId> GetAllSkillsLearned()
        {
            List<AssetId> skills = new List<AssetId>();
            for (int i = 0; i < UpgradedSkills.Count; i++)
            {
                if (!skills.Contains(UpgradedSkills[i]))
                {
                    skills.Add(UpgradedSkills[i]);
                }
            }
            return skills;
        }

        /// <summary>
        /// Points earned at level-ups, plus the worn Amulet of Wisdom's points, minus points spent
        /// on upgrades.
        /// </summary>
        public int GetSkillPointsAvailable()
        {
            int bonus = IsAmuletActive(ArtifactAmuletOfEgyptId.BonusSkillPoint) ? AmuletStoreBuilding.GetExtraSkillPointsForAmulet() : 0;
            return MyGladiator.StatPoints + bonus - UpgradedSkills.Count;
        }

        public bool IsAmuletActive(ArtifactAmuletOfEgyptId id)
        {
            return MyGladiator.AmuletWearing == id;
        }

        public bool IsAmuletsUnlocked()
        {
            return GetTotalStarsAchieved() >= StarsToUnlockAmulets;
        }

        /// <summary>
        /// The crowd takes part from the second Greek match on, where its tutorial is shown.
        /// </summary>
        public bool IsCrowdUnlocked()
        {
            return IsMatchCompleted(MatchId.GreekMatch1);
        }

        /// <summary>
        /// The trainer opens with the first level-up, which gives the first skill point, unless
        /// ignoreLevel is set.
        /// </summary>
        public bool IsCombatTrainerUnlocked(bool ignoreLevel)
        {
            return ignoreLevel || MyGladiator.Level > 1;
        }
    }

    /// <summary>
    /// What the profile file holds: the three campaign slots (null when empty).
    /// </summary>
    public class ProfileData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public CampaignData[] Campaign = new CampaignData[3];
        [AbstractStorageField]
        public bool HasViewedIntroduction;
    }

    /// <summary>
    /// Null until LoadForUser has run.
    /// </summary>
    public ProfileData Data;
    public CampaignData ActiveCampaign;
    public bool IsProfileReady;
    public Texture2D LastKnownGladiatorDynamicTexture;
    public MatchId LastMatchBattled;
    public bool LastMatchWasFirstTimeVictory;

    /// <summary>
    /// Reads the profile file; without one the profile starts with three empty slots.
    /// </summary>
    public void LoadForUser()
    {
        if (File.Exists(GetSaveFilePath()))
        {
            Data = AbstractStorage.Load(File.ReadAllBytes(GetSaveFilePath())) as ProfileData;
        }
        else
        {
            Data = new ProfileData();
        }
        IsProfileReady = true;
    }

    public void SaveForUser()
    {
        AbstractStorage data = new AbstractStorage(Data);
        data.Save(GetSaveFilePath());
    }

    private static string GetSaveFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "playerProfile.bin");
    }

    /// <summary>
    /// Puts a level 1 gladiator of the race, in the starting gear, into the slot; it replaces
    /// what the slot held. Lives count only in Lion campaigns; each starts with three.
    /// </summary>
    public void CreateNewCampaign(int slot, ProfileDifficultyId difficulty, GladiatorRaceId race)
    {
        CampaignData campaign = new CampaignData();
        campaign.Difficulty = difficulty;
        campaign.LionModeLives = 3;
        campaign.MyGladiator.Race = race;
        campaign.MyGladiator.ArmorWearing = new AssetId(131874508197317004);
        campaign.MyGladiator.ShieldNetUsing = new AssetId(131733356995752264);
        campaign.MyGladiator.WeapongUsing = new AssetId(131733357027471198);
        Data.Campaign[slot] = campaign;
    }

    public void PlayCampaign(int slot)
    {
        ActiveCampaign = Data.Campaign[slot];
    }

    /// <summary>
    /// Empties the slot. ActiveCampaign is left as it was, so an outro can still read it.
    /// </summary>
    public void DeleteCampaign(int slot)
    {
        Data.Campaign[slot] = null;
    }

    public bool IsCampaignSlotEmpty(int slot)
    {
        return Data.Campaign[slot] == null;
    }

    /// <summary>
    /// The slot that holds ActiveCampaign.
    /// </summary>
    public int GetActiveCampaignSlotIndex()
    {
        return Array.IndexOf(Data.Campaign, ActiveCampaign);
    }
}
