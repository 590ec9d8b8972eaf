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
            AddVillageContent(database);
            ArenaScene.AddContent(database);
            AddMenuContent(database);
            AbilityContent.AddContent(database);
            TournamentScene.AddContent(database);
            CrowdContent.AddContent(database);
            AddFighters(database);
            return database;
        }

        /// <summary>
        /// The campaign: three chapters (Greek, Afrikan, Roman) of twelve matches in MatchId order,
        /// in the arena scene, with rewards growing. The first has two waves: two recruits, then a
        /// champion (a boss); the second, played once the crowd has come, gives it enough kills to
        /// call the gods: eight waves of a novice each, then the champion. Each later match sends
        /// two recruits, a novice or a hoplite in turn, then the champion; in Greek match 3 the
        /// warlord leads the boss wave and calls in the two recruits it holds back once he is hurt.
        /// </summary>
        public static ArenaBattleGenerator.ChapterData[] Chapters()
        {
            ArenaBattleGenerator.ChapterData[] chapters = { new ArenaBattleGenerator.ChapterData(), new ArenaBattleGenerator.ChapterData(), new ArenaBattleGenerator.ChapterData() };
            string[] fighters = { "Greek/Recruit", "Greek/Novice", "Greek/Hoplite" };
            int i = 0;
            foreach (PlayerProfile.MatchId id in System.Enum.GetValues(typeof(PlayerProfile.MatchId)))
            {
                ArenaBattleGenerator.MatchGenerationData match = new ArenaBattleGenerator.MatchGenerationData { MatchId = id, ArenaScene = "Arena", DenariiReward = 100 + 50 * i, ExperienceReward = 60 + 20 * i };
                match.Waves.Add(Wave(fighters[i % 3], i % 3 == 0 ? 2 : 1, false));
                match.Waves.Add(Wave(i == 2 ? "Greek/Warlord" : "Greek/Champion", 1, true));
                for (int novice = 1; i == 1 && novice < 8; novice++)
                {
                    match.Waves.Insert(0, Wave("Greek/Novice", 1, false));
                }
                chapters[i++ / 12].Matches.Add(match);
            }
            chapters[0].Matches[2].Waves[1].ManualWaves.Add(new ArenaBattleGenerator.MatchGenerationData.ManualWaveData());
            chapters[0].Matches[2].Waves[1].ManualWaves[0].GladiatorsToAppearThisWave.Add(new ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave { GladiatorTemplateId = "Greek/Recruit", MaxGladiatorsToSpawnThisWave = 2 });
            return chapters;
        }

        /// <summary>
        /// The campaign's fighters with shields and abilities: the hoplite blocks blows from the
        /// front, the shield taking most of the damage, and bashes with it before an attack (it has
        /// the energy for one bash at a time); the warlord calls in the fighters its wave holds
        /// back when hurt to half health.
        /// </summary>
        private static void AddFighters(PrefabDatabase database)
        {
            GladiatorTemplateData hoplite = ArenaScene.Template("Greek/Hoplite", "Hoplite", CreatureType.Normal, 40, 4, 7);
            hoplite.StartingAttributes.Energy = hoplite.StartingAttributes.MaxEnergy = 1;
            hoplite.StartingAttributes.ShieldDamageBlockPercentageMin = 60;
            hoplite.StartingAttributes.ShieldDamageBlockPercentageMax = 80;
            hoplite.Tactics.BlockAttacksFromFront_WhenIdle = true;
            hoplite.Tactics.BlockAttacksFromFront_WhenMoving = true;
            hoplite.Tactics.AbilityToUseBeforeAnAttack = database.GetPrefab(131860358382788768).LoadComponentFromGameObject<AbilityData>();
            ArenaScene.Template("Greek/Warlord", "Warlord", CreatureType.Boss, 60, 6, 9).Abilities = new[] { AbilityContent.Reinforcements };
        }

        private static ArenaBattleGenerator.MatchGenerationData.WaveData Wave(string template, int count, bool boss)
        {
            ArenaBattleGenerator.MatchGenerationData.WaveData wave = new ArenaBattleGenerator.MatchGenerationData.WaveData { IsBossWave = boss };
            wave.GladiatorsToAppearThisWave.Add(new ArenaBattleGenerator.MatchGenerationData.GladiatorDataPerWave { GladiatorTemplateId = template, MaxGladiatorsToSpawnThisWave = count });
            return wave;
        }

        public static ArenaBattleGenerator.MatchGenerationData TournamentMatch()
        {
            return TournamentScene.Match();
        }

        /// <summary>
        /// Builds a prefab holding T, registers it under its path and lists it in the database.
        /// </summary>
        public static T AddPrefab<T>(PrefabDatabase database, string path, long id, string displayName) where T : WorldObjectData
        {
            T data = Engine.BuildAsset(() => new GameObject(displayName)).AddComponent<T>();
            data.DisplayName = displayName;
            data.UniqueAssetId = new AssetId(id);
            data.PrefabPath = path;
            Engine.RegisterResource(path, data.gameObject);
            database.Prefabs.Add(new PrefabDatabase.WorldPrefabData { AssetPath = path, UniqueAssetId = data.UniqueAssetId, PrefabName = displayName });
            return data;
        }

        /// <summary>
        /// The combat skills the trainer teaches, the store items and the campaign's starting gear
        /// with the armours that follow it.
        /// </summary>
        private static void AddVillageContent(PrefabDatabase database)
        {
            AbilityData push = Ability(database, 131826339860827119, "Push", "Shoves the enemy back.", 2, HotkeyId.Undefined);
            Ability(database, 131680390409050537, "Dodge", "Rolls out of harm's way.", 2, HotkeyId.FifthActionButton);
            Ability(database, 131860358382788768, "Stun", "A blow that leaves the enemy dazed.", 3, HotkeyId.ThirdActionButton, push);
            Ability(database, 131744273026683109, "Adrenaline", "Fights harder when hurt.", 5, HotkeyId.Undefined);

            StoreItem(database, 132064020524012284, "Apples", "", 50);
            StoreItem(database, 132064020524052257, "Throwing Net", "", 120);
            StoreItem(database, 132064020523922280, "Zeus Statue", "", 400);
            StoreItem(database, AbilityContent.SpearsId, "Throwing Spears", "A spear thrown at the foe in front.", 200);

            HeroGladiatorWeaponArmorSkin armour = AddPrefab<HeroGladiatorWeaponArmorSkin>(database, "Items/Armour/Leather", 131874508197317004, "Leather Armour");
            armour.Health = 10;
            Armour(database, 132213762449855698, "Murmillo Armour", 40, 300, PlayerProfile.MatchId.GreekMatch3);
            Armour(database, 132213762449955652, "Murmillo Helmet", 60, 500, PlayerProfile.MatchId.GreekMatch6);

            EquipmentItemData shield = Gear<EquipmentItemData>(database, "Items/Shields/Round", 131733356995752264, "Round Shield", "Shield", "RoundShield");
            shield.ShieldDamageBlockPercentageMin = 50;
            shield.ShieldDamageBlockPercentageMax = 70;
            WeaponItemData gladius = Gear<WeaponItemData>(database, "Items/Weapons/Gladius", 131733357027471198, "Gladius", "Weapon", "Gladius");
            gladius.MinDamage = 9;
            gladius.MaxDamage = 13;
            gladius.WeaponAttackAnimations = new[] { "attack", "attack2" };
        }

        /// <summary>
        /// The gear the main menu's gladiator wears at boot.
        /// </summary>
        private static void AddMenuContent(PrefabDatabase database)
        {
            AddPrefab<HeroGladiatorWeaponArmorSkin>(database, "Items/Armour/Champion", 131875117835239710, "Champion Armour");
            Gear<EquipmentItemData>(database, "Items/Shields/Champion", 131835601596745904, "Champion Shield", "Shield", "RoundShield");
            Gear<WeaponItemData>(database, "Items/Weapons/Champion", 131835601736045265, "Champion Sword", "Weapon", "Gladius");
        }

        public static AbilityData Ability(PrefabDatabase database, long id, string name, string description, int level, HotkeyId key, params AbilityData[] required)
        {
            AbilityData ability = AddPrefab<AbilityData>(database, "Abilities/" + name, id, name);
            ability.BasicDescription = description;
            ability.Group = AbilityGroup.Combat;
            ability.MinimumLevelRequiredToUnlock = level;
            ability.RequiredAbilities = required;
            ability.Icon = Kit.Tex(name);
            ability.TriggersWithHotkey_Keyboard = key;
            ability.TriggersWithHotkeyHistory_Keyboard = new HotkeyId[0];
            ability.TriggersWithHotkeyHistory_ControllerForPC = new HotkeyId[0];
            return ability;
        }

        /// <summary>
        /// Store items are bought, never learned: their level lies past the trainer's list.
        /// </summary>
        private static void StoreItem(PrefabDatabase database, long id, string name, string description, int cost)
        {
            AbilityContent.Store(Ability(database, id, name, description, 100, HotkeyId.EighthActionButton)).UnlockCost = cost;
        }

        private static void Armour(PrefabDatabase database, long id, string name, int health, int cost, PlayerProfile.MatchId unlocksAfter)
        {
            HeroGladiatorWeaponArmorSkin armour = AddPrefab<HeroGladiatorWeaponArmorSkin>(database, "Items/Armour/" + name, id, name);
            armour.ThumbnailIcon = Kit.Tex(name + "Icon");
            armour.Health = health;
            armour.Cost = cost;
            armour.UnlocksAfterMatch = unlocksAfter;
        }

        /// <summary>
        /// A shield or weapon, equipable: with a slot, one clothing piece drawn over the slot's
        /// attachment.
        /// </summary>
        public static T Gear<T>(PrefabDatabase database, string path, long id, string name, string slot = null, string attachment = null) where T : EquipmentItemData
        {
            T gear = AddPrefab<T>(database, path, id, name);
            gear.gameObject.AddComponent<AlsaRa.Server.EquipableItem>();
            if (slot != null)
            {
                gear.ClothingPieces.Add(new EquipmentItemData.ClothingPiece { Slot = slot, AttachmentName = attachment, Texture = Kit.Tex(attachment) });
            }
            return gear;
        }
    }
}
