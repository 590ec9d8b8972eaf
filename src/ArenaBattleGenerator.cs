using System;
using System.Collections.Generic;

/// <summary>
/// The arena battles the scene sets up: the campaign chapters with their matches, the tournament
/// match, and the hero skins kept loaded. ActiveMatch is the match being fought.
/// </summary>
public class ArenaBattleGenerator : SingletonMonoBehaviour<ArenaBattleGenerator>
{
    /// <summary>
    /// A campaign chapter: its matches in the order they are fought.
    /// </summary>
    [Serializable]
    public class ChapterData
    {
        public List<MatchGenerationData> Matches = new List<MatchGenerationData>();
    }

    /// <summary>
    /// One match: the arena scene, the rewards, the spawn timing and the waves of fighters.
    /// </summary>
    [Serializable]
    public class MatchGenerationData
    {
        /// <summary>
        /// A kind of fighter in a wave: its template under Resources/Gladiators, how many of it,
        /// the entrance it prefers and, when set, the faction it fights for.
        /// </summary>
        [Serializable]
        public class GladiatorDataPerWave
        {
            public string GladiatorTemplateId;
            public int MaxGladiatorsToSpawnThisWave = 1;
            public WaveData.PreferedExitID PreferExit;
            public FactionData OvverideFaction;
        }

        /// <summary>
        /// Fighters held back until a script releases them.
        /// </summary>
        [Serializable]
        public class ManualWaveData
        {
            public List<GladiatorDataPerWave> GladiatorsToAppearThisWave = new List<GladiatorDataPerWave>();
        }

        /// <summary>
        /// One wave: fighters sent in one at a time, group teams, a formation released together,
        /// and manual waves. Wait times of 0 keep the match's timing.
        /// </summary>
        [Serializable]
        public class WaveData
        {
            /// <summary>
            /// The entrance a fighter comes through; Any takes the entrances in turn.
            /// </summary>
            public enum PreferedExitID
            {
                Any,
                Left,
                Right
            }

            public List<GladiatorDataPerWave> GladiatorsToAppearThisWave = new List<GladiatorDataPerWave>();
            public List<GladiatorDataPerWave> GroupTeams = new List<GladiatorDataPerWave>();
            public List<GladiatorDataPerWave> Formation = new List<GladiatorDataPerWave>();
            public List<ManualWaveData> ManualWaves = new List<ManualWaveData>();
            public bool IsBossWave;
            public BattleFormationId IsFormationWave;
            public float CustomMinimumWaitTimeForNextGladiatorSpawn;
            public float CustomMaximumWaitTimeForNextGladiatorSpawn;
        }

        public PlayerProfile.MatchId MatchId;
        public string ArenaScene;
        public int DenariiReward;
        public int ExperienceReward;
        /// <summary>
        /// 0 keeps the wave manager's default spawn timing.
        /// </summary>
        public float CustomMinimumWaitTimeForNextGladiatorSpawn;
        public float CustomMaximumWaitTimeForNextGladiatorSpawn;
        public List<WaveData> Waves = new List<WaveData>();
    }

    public ChapterData[] Chapters;
    public MatchGenerationData ColosseumTournamentMatchData;
    public HeroGladiatorWeaponArmorSkin[] PreloadedHeroSkins;
    public MatchGenerationData ActiveMatch;

    /// <summary>
    /// The number of campaign matches over all chapters.
    /// </summary>
    public int GetTotalBattlesAvailable()
    {
        int total = 0;
        for (int i = 0; i < Chapters.Length; i++)
        {
            total += Chapters[i].Matches.Count;
        }
        return total;
    }
}
