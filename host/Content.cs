// The game content the code names, in its plainest form: the prefab database with its asset
// ids and factions.
using UnityEngine;

namespace Host
{
    public static class Content
    {
        public static PrefabDatabase Database()
        {
            PrefabDatabase database = new PrefabDatabase { name = "PrefabDatabase" };
            database.FactionsData = new FactionRelationshipData();
            return database;
        }

        /// <summary>The campaign: one chapter of one match in the arena scene.</summary>
        public static ArenaBattleGenerator.ChapterData[] Chapters()
        {
            ArenaBattleGenerator.ChapterData chapter = new ArenaBattleGenerator.ChapterData();
            chapter.Matches.Add(new ArenaBattleGenerator.MatchGenerationData
            {
                MatchId = PlayerProfile.MatchId.GreekMatch1,
                ArenaScene = "Arena",
                DenariiReward = 100,
                ExperienceReward = 60
            });
            return new[] { chapter };
        }

        public static ArenaBattleGenerator.MatchGenerationData TournamentMatch()
        {
            return new ArenaBattleGenerator.MatchGenerationData { ArenaScene = "Arena tournament" };
        }
    }
}
