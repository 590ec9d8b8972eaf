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
            // Cast on the key; the campaign's trainer does not teach them (their level lies past the
            // trainer's list).
            for (int i = 0; i < Gods.Length; i++)
            {
                Content.Ability(database, Ultimates[i], Gods[i], Gods[i] + ".", 100, HotkeyId.None).gameObject.AddComponent<Ability>();
            }
            AbilityData taunt = Content.Ability(database, TauntId, "Taunt", "Goads the crowd: it rewards a hero it favours and stones one it does not.", 100, HotkeyId.SecondaryActionButton);
            taunt.gameObject.AddComponent<Ability>();
            taunt.gameObject.AddComponent<TauntScriptData>().CrowdFAvorToLosePer = new[] { 20, 15, 10 };
            taunt.gameObject.AddComponent<TauntScript>();
        }

        /// <summary>
        /// The asset id of the named god's ultimate, or 0 when the name is no god's.
        /// </summary>
        public static long Ultimate(string name)
        {
            int god = System.Array.IndexOf(Gods, name);
            return god >= 0 ? Ultimates[god] : 0;
        }
    }
}
