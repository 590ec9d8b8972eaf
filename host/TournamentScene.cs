// The tournament: the arena with no active campaign, eleven waves fought in the class chosen in
// TournamentManagerTrigger.PrimaryHeroClassId (the scene's argument may name it: Murmillo,
// Retiarius or Bestiarius), and between the waves the upgrade screen. The classes' gear is content
// of the kept prefab database.
using System;
using System.Linq;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class TournamentScene
    {
        public static void Register()
        {
            Engine.RegisterScene("Arena tournament", Build);
        }

        /// <summary>
        /// Ten waves of recruits, one more every third wave, then the champion with two recruits.
        /// </summary>
        public static ArenaBattleGenerator.MatchGenerationData Match()
        {
            // Waves are built in order with i from 0 to 10; only the last is a boss wave.
            ArenaBattleGenerator.MatchGenerationData match = new ArenaBattleGenerator.MatchGenerationData { ArenaScene = "Arena tournament" };
            for (int i = 0; i < 11; i++)
            {
                ArenaBattleGenerator.MatchGenerationData.WaveData wave = new ArenaBattleGenerator.MatchGenerationData.WaveData { IsBossWave = i == 10 };
                // The recruit cap is 1 + i / 3 with integer division: waves 0 to 2 allow one, 3 to
                // 5 two, 6 to 8 three, wave 9 four, and the boss wave two beside its champion.
                wave.GladiatorsToAppearThisWave.Add(new ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave { GladiatorTemplateId = "Greek/Recruit", MaxGladiatorsToSpawnThisWave = i == 10 ? 2 : 1 + i / 3 });
                if (i == 10)
                {
                    wave.GladiatorsToAppearThisWave.Add(new ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave { GladiatorTemplateId = "Greek/Champion", MaxGladiatorsToSpawnThisWave = 1 });
                }
                match.Waves.Add(wave);
            }
            return match;
        }

        public static void Build()
        {
            // Clearing ActiveCampaign makes the tournament run outside any campaign; the match set
            // here is the generator's own ColosseumTournamentMatchData.
            Managers.Ensure();
            PlayerProfile profile = VillageScene.LoadedProfile();
            profile.ActiveCampaign = null;
            ArenaBattleGenerator battles = VillageScene.Manager<ArenaBattleGenerator>();
            battles.ActiveMatch = battles.ColosseumTournamentMatchData;
            // Every prefab in the database is asked for a HeroGladiatorWeaponArmorSkin and the
            // ones without it are dropped, leaving only skin prefabs.
            battles.PreloadedHeroSkins = VillageScene.Manager<GameDataManager>().PrefabDatabaseRef.Prefabs.Select(p => p.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>()).Where(s => s != null).ToArray();
            string[] classes = { "Murmillo", "Retiarius", "Bestiarius" };
            // The argument must match a class name exactly; its index is cast to the class enum,
            // so Murmillo is 0, Retiarius 1 and Bestiarius 2. Any other argument leaves the static
            // PrimaryHeroClassId as it was.
            if (Array.IndexOf(classes, Runner.SceneArgument) >= 0)
            {
                TournamentManagerTrigger.PrimaryHeroClassId = (TournamentManagerTrigger.GladiatorClassID)Array.IndexOf(classes, Runner.SceneArgument);
            }

            ArenaScene.Objects();
            // The tournament trigger is placed under the arena zone's triggers root after the
            // arena objects exist.
            Kit.Add<TournamentManagerTrigger>("TournamentManager", ArenaScene.Zone().TriggersRoot);
            UpgradeScreen(Kit.Ui("TournamentCanvas", null));
        }

        /// <summary>
        /// The upgrade screen: the class, the points left, the rows (weapon, armour, shield,
        /// throwing item, then the pets and skills FillData shows: each with an icon, a name and a
        /// row of dots, each dot with its filled mark), the tooltip that takes the rows' place, and
        /// the keys' help.
        /// </summary>
        private static void UpgradeScreen(GameObject canvas)
        {
            UIUpgradeGladiatorForTournament upgrade = canvas.AddComponent<UIUpgradeGladiatorForTournament>();
            upgrade.RootUI = Kit.Ui("Upgrade", canvas, false);
            // RootUI doubles as the menu objects root.
            upgrade.MenuObjectsRoot = upgrade.RootUI;
            upgrade.ClassText = new[] { Kit.Text("Class", upgrade.RootUI).gameObject };
            upgrade.PointsRemaining = new[] { Kit.Text("Points", upgrade.RootUI).gameObject };
            upgrade.Selector = Kit.Ui("UpgradeSelector", upgrade.RootUI);
            upgrade.ScrollViewRoot = Kit.Ui("Rows", upgrade.RootUI);
            upgrade.ScrollContent = new[] { Kit.Ui("RowsContent", upgrade.ScrollViewRoot) };
            // The rows' grid is the same object as the only scroll content entry.
            upgrade.ContentGridItems = upgrade.ScrollContent[0];
            upgrade.ScrollItemHeight = 100f;
            string[] fixedRows = { "Weapon", "Armour", "Shield", "Throwing item" };
            // Eighteen rows are made: the first four carry the fixed names and true as Kit.Ui's
            // third argument, the other fourteen an empty name and false. Each row has a frame, a
            // background, an icon with a RawImage, a name and five dots, each holding a Filled
            // child.
            for (int i = 0; i < 18; i++)
            {
                GameObject row = Kit.Ui("Row", upgrade.ContentGridItems, i < fixedRows.Length);
                Kit.Ui("Frame", row);
                Kit.Ui("Background", row);
                Kit.Ui("Icon", row).AddComponent<RawImage>();
                Kit.Text("Name", row, i < fixedRows.Length ? fixedRows[i] : "");
                GameObject dots = Kit.Ui("Dots", row);
                for (int d = 0; d < 5; d++)
                {
                    Kit.Ui("Filled", Kit.Ui("Dot", dots));
                }
            }
            Transform rows = upgrade.ContentGridItems.transform;
            // The gear rows are fetched by child index, which matches because the first four rows
            // were created in the order of fixedRows.
            upgrade.WeaponUIPerPlayer = new[] { rows.GetChild(0).gameObject };
            upgrade.ArmorUIPerPlayer = new[] { rows.GetChild(1).gameObject };
            upgrade.ShieldUIPerPlayer = new[] { rows.GetChild(2).gameObject };
            upgrade.ThrowingAxeUIPerPlayer = new[] { rows.GetChild(3).gameObject };
            upgrade.TooltipRoot = Kit.Ui("Tooltip", upgrade.RootUI, false);
            upgrade.TooltipTitle = Kit.Tmp("TooltipTitle", upgrade.TooltipRoot).gameObject;
            upgrade.TooltipText = Kit.Tmp("TooltipText", upgrade.TooltipRoot).gameObject;
            upgrade.HelperText = Kit.Tmp("UpgradeHelp", upgrade.RootUI).gameObject;
            // The three hotkeys are listed in the order of the message's placeholders: main action
            // for upgrade, third for details, secondary for the next wave.
            upgrade.UISteamPlatofrm_HotkeyParams = new[] { HotkeyId.MainActionButton, HotkeyId.ThirdActionButton, HotkeyId.SecondaryActionButton };
            upgrade.UISteamPlatform_HelperPageMessage = "{0} upgrade   {1} details   {2} next wave";
            upgrade.LionSprite = Kit.Tex("Lion");
            upgrade.TigerSprite = Kit.Tex("Tiger");
            upgrade.PantherSprite = Kit.Tex("Panther");
        }

        /// <summary>
        /// The gear the three classes' tables name that the campaign's content lacks: armours
        /// (with helmets), shields and weapons; their skills, store items and pets are the
        /// abilities' content, whose unset key lists become empty as a scene file's would be.
        /// </summary>
        public static void AddContent(PrefabDatabase database)
        {
            // Each Armours call gives its ids rising health from its base, ten per position: the
            // first line makes 40, 50, 60 and 70, the second 20, 30 and 40.
            Armours(database, 40, 132213762449855698, 132213762449955652, 132213762449975617, 132213762450005615);
            Armours(database, 20, 132213780334233785, 132213780334283752, 132213780334303726);
            Armours(database, 30, 132212343240011299, 132212343240051267, 132212343240061276, 132212343240091264);
            foreach (long id in new[] { 131847370972901102, 131847370972811274, 131847370972861182, 131835601596945783, 131847834633340118 })
            {
                // A shield's name ends in its id modulo 1000, the id's last three digits.
                EquipmentItemData shield = Content.Gear<EquipmentItemData>(database, "Items/Shields/" + id, id, "Shield " + id % 1000);
                // Block percentage is 40, 50 or 60 by the id's remainder modulo 3, and the maximum
                // always sits 20 above, so a remainder of 2 gives 60 to 80.
                shield.ShieldDamageBlockPercentageMin = 40 + (int)(id % 3) * 10;
                shield.ShieldDamageBlockPercentageMax = shield.ShieldDamageBlockPercentageMin + 20;
            }
            // Each weapon family gets five numbered weapons whose damage climbs by 2 per position,
            // from 8 to 12 for the first to 16 to 20 for the fifth.
            Weapons(database, "Sword", 131847373521402940, 131847373521363031, 131847880934793795, 131835601736065249, 131847373521383005);
            Weapons(database, "Trident", 131847373521447869, 131847373521333086, 132213932251630575, 132213932251670514, 132213932251690493);
            Weapons(database, "Whip", 131847881959916417, 132152401115167940, 132152401115187929, 132152401115327845, 132152401115397840);
            foreach (PrefabDatabase.WorldPrefabData prefab in database.Prefabs)
            {
                AbilityData ability = prefab.LoadComponentFromGameObject<AbilityData>();
                // Only abilities whose keyboard history is null are touched; both keyboard and
                // controller lists then become empty, so a controller list already set on such an
                // ability is replaced.
                if (ability != null && ability.TriggersWithHotkeyHistory_Keyboard == null)
                {
                    ability.TriggersWithHotkeyHistory_Keyboard = new HotkeyId[0];
                    ability.TriggersWithHotkeyHistory_ControllerForPC = new HotkeyId[0];
                }
            }
        }

        private static void Armours(PrefabDatabase database, int health, params long[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                // Ids the database already holds are skipped, so an existing armour keeps its
                // health; the names restart at Armour 1 in each call.
                if (database.GetPrefab(ids[i]) == null)
                {
                    Content.AddPrefab<HeroGladiatorWeaponArmorSkin>(database, "Items/Armour/" + ids[i], ids[i], "Armour " + (i + 1)).Health = health + 10 * i;
                }
            }
        }

        private static void Weapons(PrefabDatabase database, string name, params long[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                WeaponItemData weapon = Content.Gear<WeaponItemData>(database, "Items/Weapons/" + ids[i], ids[i], name + " " + (i + 1));
                weapon.MinDamage = 8 + 2 * i;
                weapon.MaxDamage = 12 + 2 * i;
                // Every weapon gets the same two attack animations.
                weapon.WeaponAttackAnimations = new[] { "attack", "attack2" };
            }
        }
    }
}
