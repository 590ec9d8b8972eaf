// The crowd's content: the gods' ultimates a campaign's gladiator may hold, the taunt that goads
// the crowd (no asset id of the code names it: the host gives it one) and the novices whose deaths
// in the campaign's second match win the crowd's favour.
using AlsaRa.Server;
using AlsaRa.Server.Scripts;

namespace Host
{
    public static class CrowdContent
    {
        private static readonly string[] Gods = { "Ares", "Athena" };
        private static readonly long[] Ultimates = { 131866286411001163, 132070961801011540 };
        public const long TauntId = 132300000000000001;

        public static void AddContent(PrefabDatabase database)
        {
            ArenaScene.Template("Greek/Novice", "Novice", CreatureType.Normal, 20, 2, 4);
            for (int i = 0; i < Gods.Length; i++)
            {
                Skill(database, Ultimates[i], Gods[i], HotkeyId.None);
            }
            AbilityData taunt = Skill(database, TauntId, "Taunt", HotkeyId.SecondaryActionButton);
            taunt.BasicDescription = "Goads the crowd: it rewards a hero it favours and stones one it does not.";
            taunt.gameObject.AddComponent<TauntScriptData>().CrowdFAvorToLosePer = new[] { 20, 15, 10 };
            taunt.gameObject.AddComponent<TauntScript>();
        }

        /// <summary>
        /// A god named among the Arena scene's comma-separated argument gives the campaign's
        /// gladiator that god's ultimate (the temple, where it is chosen, is not part of the
        /// scripts).
        /// </summary>
        public static void UseArgument(PlayerProfile.CampaignData campaign)
        {
            foreach (string name in (Runner.SceneArgument ?? "").Split(','))
            {
                int god = System.Array.IndexOf(Gods, name);
                if (god >= 0)
                {
                    campaign.MyGladiator.UltimateAbility = new AssetId(Ultimates[god]);
                }
            }
        }

        /// <summary>
        /// An ability cast on the key; the campaign's trainer does not teach it (its level lies past
        /// the trainer's list).
        /// </summary>
        private static AbilityData Skill(PrefabDatabase database, long id, string name, HotkeyId key)
        {
            AbilityData ability = Content.AddPrefab<AbilityData>(database, "Abilities/" + name, id, name);
            ability.gameObject.AddComponent<Ability>();
            ability.BasicDescription = name + ".";
            ability.MinimumLevelRequiredToUnlock = 100;
            ability.Icon = Kit.Tex(name);
            ability.TriggersWithHotkey_Keyboard = key;
            ability.TriggersWithHotkeyHistory_Keyboard = new HotkeyId[0];
            ability.TriggersWithHotkeyHistory_ControllerForPC = new HotkeyId[0];
            return ability;
        }
    }
}
