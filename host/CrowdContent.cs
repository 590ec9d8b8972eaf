// The crowd's content: the gods' ultimates a campaign's gladiator may hold, the taunt that goads
// the crowd (in the tournament, the Murmillo's skill with no name in its table) and the novices
// whose deaths in the campaign's second match win the crowd's favour.
using AlsaRa.Server.Scripts;

namespace Host
{
    public static class CrowdContent
    {
        private static readonly string[] Gods = { "Ares", "Athena" };
        private static readonly long[] Ultimates = { 131866286411001163, 132070961801011540 };

        public static void AddContent(PrefabDatabase database)
        {
            ArenaScene.Template("Greek/Novice", "Novice", CreatureType.Normal, 20, 2, 4);
            for (int i = 0; i < Gods.Length; i++)
            {
                TournamentScene.Skill(database, Ultimates[i], Gods[i], HotkeyId.None);
            }
            AbilityData taunt = TournamentScene.Skill(database, 131872712087935161, "Taunt", HotkeyId.SixthActionButton);
            taunt.BasicDescription = "Goads the crowd: it rewards a hero it favours and stones one it does not.";
            taunt.gameObject.AddComponent<TauntScriptData>().CrowdFAvorToLosePer = new[] { 20, 15, 10 };
            taunt.gameObject.AddComponent<TauntScript>();
        }

        /// <summary>
        /// The Arena scene's argument names the god whose ultimate the campaign's gladiator holds
        /// (the temple, where it is chosen, is not part of the scripts).
        /// </summary>
        public static void UseArgument(PlayerProfile.CampaignData campaign)
        {
            int god = System.Array.IndexOf(Gods, Runner.SceneArgument);
            if (god >= 0)
            {
                campaign.MyGladiator.UltimateAbility = new AssetId(Ultimates[god]);
            }
        }
    }
}
