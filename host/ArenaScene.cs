// The arena as a campaign match: the kept managers, the profile's active campaign (a new one when
// there is none) and its match (the first not yet won, else the last), the zone with the
// triggers, entrances and waypoints, the cameras and parallax layers, the crowd, and the game's
// screens (game panel, portrait, crowd bar, results). The gladiator templates of the waves and
// the hero's faction are content of the kept prefab database.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Sets up the arena scene for a campaign match. Register makes sure Arena's shared factions
    /// and prefabs exist, then registers Build as the "Arena" scene. AddContent copies the
    /// gladiator entry and the enemy pair from Arena.Database into another database, gives the
    /// loaded gladiator prefab a clothes system and the Heroes faction, and registers two wave
    /// templates. Build first ensures the managers and a campaign and picks the match, then Objects
    /// makes the managers, cameras, crowd and canvas, and Zone makes the ground, triggers, traps
    /// and the hero's carried items. Crowd reads AbilityContent.Statue, which stays null unless
    /// AbilityContent.AddContent has run first.
    /// </summary>
    public static class ArenaScene
    {
        /// <summary>
        /// The arena prefabs (gladiator, effects) and factions come first.
        /// </summary>
        public static void Register()
        {
            // Arena.Register does its work only once, so the factions and prefabs are in place
            // before the scene can be built.
            Arena.Register();
            Engine.RegisterScene("Arena", Build);
        }

        /// <summary>
        /// The gladiator prefab (the hero's: it wears clothes and fights for the heroes, unless
        /// spawned for another side), the factions, and the gladiator templates the waves name.
        /// </summary>
        public static void AddContent(PrefabDatabase database)
        {
            // This makes sure Arena.Database exists before the next lines read from it.
            Register();
            database.Prefabs.Add(Arena.Database.GetPrefab(Arena.GladiatorPrefabId));
            // Copying the pair keeps Heroes and Enemies hostile in the given database as well.
            database.FactionsData.Enemies.AddRange(Arena.Database.FactionsData.Enemies);
            GameObject gladiator = Resources.Load<GameObject>(Arena.GladiatorPrefabPath);
            // This check keeps repeated AddContent runs from stacking a second clothes system on
            // the same prefab.
            if (gladiator.GetComponent<AvatarClothesSystem>() == null)
            {
                gladiator.AddComponent<AvatarClothesSystem>();
            }
            // This is only the prefab's default faction; whatever the spawn code sets for a
            // gladiator replaces it.
            gladiator.GetComponent<AvatarData>().FactionReference = Arena.Heroes;

            // The Recruit is a normal creature with 30 health and 4–7 damage, registered at
            // "Gladiators/Greek/Recruit"; the Champion is a boss with 60 health and 6–9 damage.
            Template("Greek/Recruit", "Recruit", CreatureType.Normal, 30, 4, 7);
            Template("Greek/Champion", "Champion", CreatureType.Boss, 60, 6, 9);
        }

        public static GladiatorTemplateData Template(string id, string displayName, CreatureType type, float health, float minDamage, float maxDamage)
        {
            // The name and the display name both take displayName, and the id is used only for the
            // resource path.
            GladiatorTemplateData template = new GladiatorTemplateData { name = displayName, DisplayName = displayName, GeneratedTexture = Kit.Tex(displayName) };
            CreatureAttributes attributes = template.StartingAttributes;
            attributes.CreatureTypeId = type;
            // Health and max health are set equal, so a spawned template starts at full health.
            attributes.Health = attributes.MaxHealth = health;
            attributes.MinDamage = minDamage;
            attributes.MaxDamage = maxDamage;
            attributes.MovementSpeed = 2f;
            attributes.HorizontalRange = 1.2f;
            attributes.ShieldMaterial = new[] { Kit.Clip("WoodenShieldHit") };
            template.AttackAnimations = new[] { "attack", "attack2" };
            // After each action, a template waits idle for 1.2 to 2 seconds.
            template.Tactics.TimeToStayIdleAfterAnActionMin = 1.2f;
            template.Tactics.TimeToStayIdleAfterAnActionMax = 2f;
            // The path is "Gladiators/" plus the id; pets use the "Gladiators/Animals/" branch of
            // the same prefix.
            Engine.RegisterResource("Gladiators/" + id, template);
            return template;
        }

        public static void Build()
        {
            Managers.Ensure();
            VillageScene.UseCampaign();
            ArenaBattleGenerator battles = VillageScene.Manager<ArenaBattleGenerator>();
            // A match that is already active is kept, and one is chosen only when none is set.
            if (battles.ActiveMatch == null)
            {
                PlayerProfile.CampaignData campaign = VillageScene.Manager<PlayerProfile>().ActiveCampaign;
                // The matches are flattened in chapter order, then in match order within each
                // chapter, so "first" and "last" follow the campaign's order.
                List<ArenaBattleGenerator.MatchGenerationData> matches = battles.Chapters.SelectMany(c => c.Matches).ToList();
                // For example, if A, B and C are Arena matches and A and B are won, C is chosen.
                // If all three are won, FindLast also returns C. If no match names "Arena",
                // ActiveMatch stays null.
                battles.ActiveMatch = matches.Find(m => m.ArenaScene == "Arena" && !campaign.IsMatchCompleted(m.MatchId)) ?? matches.FindLast(m => m.ArenaScene == "Arena");
            }
            // The managers, cameras and screens come before the zone, whose triggers are built
            // next.
            Objects();
            Zone();
        }

        /// <summary>
        /// What every arena scene holds besides its zone: the arena's managers, the cameras, the
        /// crowd and the screens (the portrait only for a hero with gladiator data).
        /// </summary>
        public static void Objects(bool portrait = true)
        {
            // The audio manager and the sound library get blank clips for every public clip field
            // they leave empty.
            Sounds(Kit.Add<ArenaAudioManager>("ArenaAudioManager"));
            Sounds(Kit.Add<ArenaSoundLibrary>("ArenaSoundLibrary"));
            Kit.Add<VisualEffectsManagement>("VisualEffectsManagement");
            Kit.Add<PathfindingEngine>("PathfindingEngine");
            Kit.Add<GameServer>("GameServer");
            Kit.Add<InputManager>("InputManager");
            Kit.Add<GameAIManager>("GameAIManager");
            Cameras();
            Crowd();

            // A null parent puts the canvas at the root of the scene, and every screen below goes
            // on it.
            GameObject canvas = Kit.Ui("ArenaCanvas", null);
            GamePanel(canvas);
            // Build uses the default, so an arena match always gets the portrait.
            if (portrait)
            {
                Portrait(canvas);
            }
            CrowdBar(canvas);
            Results(canvas);
        }

        /// <summary>
        /// Every sound field left empty gets blank clips named after it (three for a list).
        /// </summary>
        private static void Sounds(Component component)
        {
            // Type.GetFields() with no flags returns only public fields, so private serialized
            // clip fields are not filled.
            foreach (FieldInfo field in component.GetType().GetFields())
            {
                // Only null fields are filled, so clips a component already holds are kept; an
                // empty but non-null array also stays as it is.
                if (field.FieldType == typeof(AudioClip) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Kit.Clip(field.Name));
                }
                else if (field.FieldType == typeof(AudioClip[]) && field.GetValue(component) == null)
                {
                    // For example, an empty array field named Cheer would get clips named Cheer1,
                    // Cheer2 and Cheer3.
                    field.SetValue(component, new[] { Kit.Clip(field.Name + "1"), Kit.Clip(field.Name + "2"), Kit.Clip(field.Name + "3") });
                }
            }
        }

        public static GameObject At(string name, GameObject parent, float x, float y, bool active = true)
        {
            GameObject go = Kit.Obj(name, parent, active);
            // The position is local to the parent; with a null parent it is a world position.
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// The camera follows the camera target, which the arena camera keeps on the arena's
        /// centre; the background layers drift against it.
        /// </summary>
        private static void Cameras()
        {
            Kit.Add<CameraTarget>("CameraTarget");
            WorldCameraManager cameras = Kit.Add<WorldCameraManager>("WorldCameraManager");
            cameras.CameraRef = At("MainCamera", null, 0, 0).AddComponent<Camera>();
            // The blur object starts inactive, as a child of the main camera.
            cameras.WorldBlurObject = Kit.Obj("WorldBlur", cameras.CameraRef.gameObject, false);
            Kit.Add<WorldCameraZoomEffect>("WorldCameraZoomEffect");
            ArenaCamera arenaCamera = Kit.Add<ArenaCamera>("ArenaCamera");
            // The arena camera is set to sit 1 unit above the point it would otherwise aim at.
            arenaCamera.VerticalOffset = 1f;

            GameObject background = Kit.Obj("Background");
            // The stands sit at height 5 with parallax strength 0.5, and the sky sits higher at 8
            // with a stronger 0.9, so the sky drifts more than the stands.
            At("Stands", background, 0, 5).AddComponent<ParallaxEffect>().Strength = 0.5f;
            ParallaxEffect2 sky = At("Sky", background, 0, 8).AddComponent<ParallaxEffect2>();
            sky.Strength = 0.9f;
            // The sky's parallax uses the main camera's transform as its alternative camera.
            sky.AlternativeCamera = cameras.CameraRef.transform;
        }

        /// <summary>
        /// The crowd with its stones and the thrown item (its variants in the order of
        /// ArenaItemToThrowId).
        /// </summary>
        private static void Crowd()
        {
            ArenaCrowndManager crowd = Kit.Add<ArenaCrowndManager>("ArenaCrowndManager");
            Sounds(crowd);
            crowd.MaxStones = 5;
            crowd.UltimateMaxTime = 10f;
            // The crowd bonus has two thresholds, at 50 and at 80 percent favour.
            crowd.FavorPercentToTriggerCrowdBonus = new[] { 50f, 80f };
            // There is one stone prefab, so every thrown stone uses it.
            crowd.StoneThrowPrefabs = new[] { Engine.BuildAsset(() => Kit.Add<StoneThrow>("Stone").gameObject) };
            crowd.ItemsToThrow = new[] { Engine.BuildAsset(() =>
            {
                GoldBagLoot loot = Kit.Add<GoldBagLoot>("GoldBagLoot");
                // There is one slot for each enum value from 0 up to ZeusStatue, and each child is
                // named by casting its index back. A value after ZeusStatue would get no slot.
                loot.Items = new GameObject[(int)ArenaItemToThrowId.ZeusStatue + 1];
                for (int i = 0; i < loot.Items.Length; i++)
                {
                    loot.Items[i] = Kit.Obj(((ArenaItemToThrowId)i).ToString(), loot.gameObject);
                    loot.Items[i].AddComponent<BoxCollider2D>();
                }
                loot.FloorCollider = Kit.Obj("Floor", loot.gameObject);
                loot.FloorCollider.AddComponent<BoxCollider2D>();
                // The first item child doubles as the root parent of the loot.
                loot.RootObjectParent = loot.Items[0];
                loot.PickupSfx = new[] { Kit.Clip("Pickup") };
                loot.PickupDistance = 0.8f;
                loot.UpSpeed = 2f;
                loot.VerticalDistance = 3f;
                // The statue casts whatever AbilityContent.Statue holds when Crowd runs.
                loot.StatueAbility = AbilityContent.Statue;
                return loot.gameObject;
            }) };
        }

        /// <summary>
        /// The wave panel (wave number, foes left, the wave banner), the boss bar and the gold.
        /// </summary>
        private static void GamePanel(GameObject canvas)
        {
            UIGame game = canvas.AddComponent<UIGame>();
            // The panel root starts inactive.
            game.Root = Kit.Ui("GamePanel", canvas, false);
            game.WaveText = Kit.Text("Wave", game.Root);
            game.GladiatorsRemainingText = Kit.Text("GladiatorsRemaining", game.Root);
            game.WaveBanner = Kit.Ui("WaveBanner", game.Root, false);
            // The banner title is a fixed "Wave" label, and the number goes in its own text.
            Kit.Text("WaveBannerTitle", game.WaveBanner, "Wave");
            game.WaveBannerText = Kit.Text("WaveBannerNumber", game.WaveBanner);
            game.BossRoot = Kit.Ui("Boss", game.Root, false);
            game.BossNameText = Kit.Text("BossName", game.BossRoot);
            game.BossHealthBar = Kit.Ui("BossHealth", game.BossRoot).AddComponent<Image>();
            game.GoldText = Kit.Text("Gold", game.Root);
        }

        /// <summary>
        /// The hero's portrait: level, health and energy bars (each in a frame that sizes it) and
        /// the store item's charges.
        /// </summary>
        private static void Portrait(GameObject canvas)
        {
            UIPortait portrait = canvas.AddComponent<UIPortait>();
            GameObject root = Kit.Ui("Portrait", canvas);
            portrait.CurrentLevelText = Kit.Text("Level", root).gameObject;
            Kit.Text("LevelShadow", portrait.CurrentLevelText);
            portrait.Icon = Kit.Ui("Icon", root);
            // The frame, holder and bar are nested. OutBar is the innermost bar, and the health
            // fill and last-hit bar sit inside it.
            portrait.OutBar = Kit.Ui("HealthBar", Kit.Ui("HealthBarHolder", Kit.Ui("HealthFrame", root)));
            portrait.InnerBar = Kit.Ui("HealthFill", portrait.OutBar);
            portrait.LastHitDamageBar = Kit.Ui("LastHitDamage", portrait.OutBar, false);
            portrait.HealthInText = Kit.Text("Health", root).gameObject;
            portrait.EnergyOutterBar = Kit.Ui("EnergyBar", Kit.Ui("EnergyBarHolder", Kit.Ui("EnergyFrame", root)));
            portrait.EnergyInnerBar = Kit.Ui("EnergyFill", portrait.EnergyOutterBar);
            // The energy bars root is the same object as the outer energy bar.
            portrait.EnergyBarsRoot = portrait.EnergyOutterBar;
            // Health and energy bars are both scaled against a base of 100.
            portrait.HealthBaseForBar = 100f;
            portrait.EnergyBaseForBar = 100f;
            portrait.GeneralStoreItems = Kit.Ui("StoreItem", root, false);
            // The store arrays are empty, so no per-prefab icons exist; the store item shows only
            // its charges text.
            portrait.GeneralStoreIcons = new GameObject[0];
            portrait.GeneralStoreSpritePerPrefab = new Sprite[0];
            portrait.GeneralStorePerPrefab = new GameObject[0];
            portrait.AmmoText = Kit.Text("StoreItemCharges", portrait.GeneralStoreItems);
        }

        private static void CrowdBar(GameObject canvas)
        {
            UIUltimate ultimate = canvas.AddComponent<UIUltimate>();
            ultimate.Root = Kit.Ui("CrowdBar", canvas);
            ultimate.Icon = Kit.Ui("CrowdIcon", ultimate.Root);
            ultimate.OutBar = Kit.Ui("CrowdFavor", ultimate.Root);
            ultimate.InnerBar = Kit.Ui("CrowdFavorFill", ultimate.OutBar);
            ultimate.InnerBar.AddComponent<Image>();
            // The favour fill is gold by default and turns red-orange while the ultimate is
            // active.
            ultimate.CrowdBarDefaultColor = new Color(1f, 0.8f, 0.2f, 1f);
            ultimate.CrowdBarUltimateACtiveColor = new Color(1f, 0.3f, 0.1f, 1f);
            ultimate.ChargesText = Kit.Text("UltimateCharges", ultimate.Root).gameObject;
            // There are four faces ordered from Angry to Ecstatic, and three god icons in the
            // order Zeus, Ares, Athena.
            ultimate.HappyFaces = new[] { Kit.Tex("Angry"), Kit.Tex("Calm"), Kit.Tex("Happy"), Kit.Tex("Ecstatic") };
            ultimate.HappyFaceObject = Kit.Ui("Face", ultimate.Root);
            ultimate.HappyFaceObject.AddComponent<RawImage>();
            ultimate.IsUltimateAvailableIcon = Kit.Ui("UltimateReady", ultimate.Root);
            ultimate.IsUltimateAvailableIcon.AddComponent<RawImage>();
            ultimate.IconPerGodStatue = new[] { Kit.Tex("Zeus"), Kit.Tex("Ares"), Kit.Tex("Athena") };
        }

        /// <summary>
        /// The results screen: the victory or defeat banner, the stars, the stats banner (kills,
        /// gold, score, then level and experience) and the menu of what to do next.
        /// </summary>
        private static void Results(GameObject canvas)
        {
            UIVictoryDefeatMenu menu = canvas.AddComponent<UIVictoryDefeatMenu>();
            Sounds(menu);
            // The results screen starts hidden under the canvas.
            menu.Root = Kit.Ui("Results", canvas, false);
            menu.VictoryDefeatRoot = Kit.Ui("Title", menu.Root);
            menu.VictorySpecificUI = new[] { Kit.Text("Victory", menu.VictoryDefeatRoot, "Victory").gameObject };
            menu.DefeatSpecificUI = new[] { Kit.Text("Defeat", menu.VictoryDefeatRoot, "Defeat").gameObject };
            menu.LeftScreen = Kit.Ui("LeftScreen", menu.Root);
            menu.RightScreen = Kit.Ui("RightScreen", menu.Root);
            menu.Leafs = new[] { Kit.Ui("Laurel", menu.Root) };
            menu.LeafAnimationMinScale = 0.9f;
            menu.LeafAnimationMaxScale = 1.1f;
            menu.WonTournamentText = Kit.Text("WonTournament", menu.Root, "Tournament won").gameObject;

            GameObject banner = Kit.Ui("Banner", menu.Root);
            // This expects Kit.Ui to give the banner a RectTransform.
            menu.EntireBannerRoot = banner.GetComponent<RectTransform>();
            menu.BannerWithStats = Kit.Ui("Stats", banner);
            // The banner starts 300 units down and animates in over 0.3 seconds.
            menu.BannerStartAnimationY = -300f;
            menu.BannerAnimationLength = 0.3f;
            // There are three stars, Star1 to Star3, each hidden at first and marked with "*".
            menu.StarRatings = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                menu.StarRatings[i] = Kit.Ui("Star" + (i + 1), banner, false);
                Kit.Text("StarMark", menu.StarRatings[i], "*");
            }
            menu.StarStartAnimationScale = 2f;
            menu.StarAnimationLength = 0.2f;
            // Each stat field gets the row's number text, not the row or its label.
            menu.KilledText = Stat(menu.BannerWithStats, "Killed", "Killed");
            menu.GoldText = Stat(menu.BannerWithStats, "GoldEarned", "Gold");
            menu.ExperienceText = Stat(menu.BannerWithStats, "Experience", "Experience");
            menu.ToalScoreText = Stat(menu.BannerWithStats, "Score", "Score");
            // The level text uses a TextMeshPro label, unlike the stat texts.
            menu.LevelText = Kit.Tmp("GladiatorLevel", menu.BannerWithStats).gameObject;
            menu.ExperienceBar = Kit.Ui("ExperienceBar", menu.BannerWithStats);
            Kit.Ui("ExperienceFill", menu.ExperienceBar).AddComponent<Image>();
            menu.LevelUpParticleEffects = new[] { Kit.Text("LevelUp", banner, "Level up!", false).gameObject };
            menu.LeftAnimationLength = 0.3f;

            menu.MenuRoot = Kit.Ui("Menu", menu.RightScreen, false);
            Kit.Tmp("MenuTitle", menu.MenuRoot);
            menu.WhatWouldYouLikeToDoNextGladiatorText = Kit.Tmp("WhatNext", menu.MenuRoot, "What would you like to do next, gladiator?").gameObject;
            // Retry comes first in MenuButtons, and each button is wired straight to the menu's
            // Retry or ReturnToVillage method.
            menu.MenuButtons = new[] { MenuButton(menu.MenuRoot, "Retry", "Retry", menu.Retry), MenuButton(menu.MenuRoot, "ReturnToVillage", "Return to the village", menu.ReturnToVillage) };
            menu.MenuSelector = Kit.Ui("MenuSelector", menu.MenuRoot, false);
        }

        /// <summary>
        /// A stats row: its label and the number the game counts up (toggled through the row).
        /// </summary>
        private static GameObject Stat(GameObject parent, string name, string label)
        {
            GameObject row = Kit.Ui(name + "Row", parent);
            Kit.Text(name + "Label", row, label);
            // The number starts at "0", and its object is returned so the caller stores the value
            // text.
            return Kit.Text(name, row, "0").gameObject;
        }

        private static GameObject MenuButton(GameObject parent, string name, string text, UnityEngine.Events.UnityAction onClick)
        {
            TextMeshProUGUI label = Kit.Tmp(name, parent, text);
            // The Button goes on the label's own object, so clicking the text calls onClick.
            label.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
            return label.gameObject;
        }

        /// <summary>
        /// The zone: its roots, bounds, waypoints and the crowd's throwing spots.
        /// </summary>
        public static ZoneManager Ground()
        {
            GameObject zoneObject = Kit.Obj("Zone");
            ZoneManager zone = zoneObject.AddComponent<ZoneManager>();
            zone.CreaturesRoot = Kit.Obj("Creatures", zoneObject);
            zone.TerrainRoot = Kit.Obj("Terrain", zoneObject);
            zone.EnviromentRoot = Kit.Obj("Enviroment", zoneObject);
            zone.GroundItemsRoot = Kit.Obj("GroundItems", zoneObject);
            zone.OtherInstances = Kit.Obj("OtherInstances", zoneObject);
            // The arena bounds run from x −8 to 8 and from y −3 to 3.
            zone.ArenaBounds_TopLeftCorner = At("TopLeftCorner", zoneObject, -8, 3);
            zone.ArenaBounds_TopRightCorner = At("TopRightCorner", zoneObject, 8, 3);
            zone.ArenaBounds_BottomLeftCorner = At("BottomLeftCorner", zoneObject, -8, -3);
            zone.ArenaBounds_BottomRightCorner = At("BottomRightCorner", zoneObject, 8, -3);
            zone.Waypoints = Kit.Obj("Waypoints", zoneObject);
            zone.GroupWaypoints = Kit.Obj("GroupWaypoints", zoneObject);
            zone.LineFormationWaypoints = Kit.Obj("LineFormationWaypoints", zoneObject);
            // This grid covers x at −6, −3, 0, 3, 6 and y at −2, 0, 2, giving 15 waypoints.
            for (int x = -6; x <= 6; x += 3)
            {
                for (int y = -2; y <= 2; y += 2)
                {
                    At("Waypoint", zone.Waypoints, x, y);
                }
            }
            // This adds three group waypoints at x 4 and three line-formation waypoints at x −4,
            // both at y −2, 0 and 2.
            for (int y = -2; y <= 2; y += 2)
            {
                At("GroupWaypoint", zone.GroupWaypoints, 4, y);
                At("LineWaypoint", zone.LineFormationWaypoints, -4, y);
            }
            // The crowd throws from two spots just outside the bounds, at x ±9 and height 4.
            zone.CrowdThrowItemsToArenaFrom = new[] { At("CrowdLeft", zoneObject, -9, 4), At("CrowdRight", zoneObject, 9, 4) };

            // The triggers root is left empty here, and Zone adds the triggers to it.
            zone.TriggersRoot = Kit.Obj("Triggers", zoneObject);
            return zone;
        }

        /// <summary>
        /// The zone with the triggers: the hero's start and the point it walks to, the wave manager
        /// with its two entrances (right first, then left, as the manager reads them), the victory
        /// and defeat triggers and the hero's gate.
        /// </summary>
        public static ZoneManager Zone()
        {
            ZoneManager zone = Ground();
            GladiatorWaveManagerTrigger waves = Kit.Add<GladiatorWaveManagerTrigger>("GladiatorWaveManager", zone.TriggersRoot);
            waves.FactionRef = Arena.Enemies;
            waves.AlliesFaction = Arena.Heroes;
            // The right entrance stands at x 9.5 and walks to 6.5; the left one stands at −9.5 and
            // walks to −6.5. GameCompleted reads the gates by index 0 and 1, so this order and
            // count matter.
            waves.WaveEntrances = new[] { Entrance(zone.TriggersRoot, "RightEntrance", 9.5f, 6.5f), Entrance(zone.TriggersRoot, "LeftEntrance", -9.5f, -6.5f) };

            // The hero starts at (−11, −1), left of the bounds, and walks in to (−3, −1); the
            // hero's gate trigger sits at the same spot.
            WorldStartLocationTrigger start = At("HeroStart", zone.TriggersRoot, -11, -1).AddComponent<WorldStartLocationTrigger>();
            start.MoveToLocation = At("HeroWalksTo", zone.TriggersRoot, -3, -1).AddComponent<DummyLocationTrigger>();
            start.WaveManagerRef = waves;
            start.BaseHeroGladiatorAtlas = Kit.Tex("HeroAtlas");
            MyGladiatorEnterArenaTrigger heroEntrance = At("HeroEntrance", zone.TriggersRoot, -11, -1).AddComponent<MyGladiatorEnterArenaTrigger>();
            heroEntrance.Gate = Kit.Obj("Gate", heroEntrance.gameObject);

            // The traps and the gold bag go in after the wave manager exists, because Build sets
            // the manager's gold-on-death prefab.
            AbilityContent.Build(zone, waves);
            // The victory trigger and the game-over trigger share the same start, wave manager and
            // gates.
            GameCompleted<VictoryWhenAllWavesClearTrigger>(zone.TriggersRoot, "Victory", start, waves);
            GameCompleted<GameOverWhenPlayerDiesTrigger>(zone.TriggersRoot, "GameOver", start, waves);
            return zone;
        }

        private static GladiatorWaveEntranceTrigger Entrance(GameObject triggers, string name, float x, float walkToX)
        {
            GladiatorWaveEntranceTrigger entrance = At(name, triggers, x, 0).AddComponent<GladiatorWaveEntranceTrigger>();
            entrance.Gate = Kit.Obj("Gate", entrance.gameObject);
            // The walk-to point is a child of the triggers root, not of the entrance, so it stays
            // at its own x.
            entrance.PointToWalkToEnterArena = At("WalkTo", triggers, walkToX, 0);
            return entrance;
        }

        private static void GameCompleted<T>(GameObject triggers, string name, WorldStartLocationTrigger start, GladiatorWaveManagerTrigger waves) where T : GameCompletedTrigger
        {
            T trigger = Kit.Add<T>(name, triggers);
            trigger.StartLocationTrigger = start;
            trigger.WaveManagerRef = waves;
            // Only the first two entrances' gates are listed, and fewer than two entrances would
            // throw here.
            trigger.GateEntrances = new[] { waves.WaveEntrances[0].Gate, waves.WaveEntrances[1].Gate };
        }
    }
}
