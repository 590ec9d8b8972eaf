// The village: the amulet store, the combat trainer and the general store with their screens and
// slots. The avatar's walking is not part of the game's code: the scene's argument, or a typed
// line near NAME, names the building it stands in range of (AmuletStore, CombatTraining or
// GeneralStore).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class VillageScene
    {
        /// <summary>
        /// Managers, the grayscale shader resource and the campaign are set up before any village
        /// object is made; the building in range is then picked from the scene argument.
        /// </summary>
        public static void Build()
        {
            Managers.Ensure();
            // The grayscale shader is registered as a named resource before the buildings are
            // made.
            Engine.RegisterResource("GrayscaleShader", new Shader { name = "GrayscaleShader" });
            UseCampaign();

            VillageActionsManager actions = Kit.Add<VillageActionsManager>("VillageActionsManager");
            GameObject canvas = Kit.Ui("VillageCanvas", null);
            VillageBuilding[] buildings = { AmuletStore(canvas), CombatTraining(canvas), GeneralStore(canvas) };

            // The argument must equal a building's object name exactly, AmuletStore,
            // CombatTraining or GeneralStore; no argument means no building and the hint below.
            actions.BuildingInShopingRange = buildings.FirstOrDefault(b => b.name == Runner.SceneArgument);
            if (actions.BuildingInShopingRange == null)
            {
                // With no building in range the scene still builds; the log names the three
                // buildings to use with near.
                Debug.Log("No building in range; type near NAME: " + string.Join(", ", buildings.Select(b => b.name)));
            }
        }

        /// <summary>
        /// The campaign being played; started on its own, the village plays the first used slot,
        /// or a new campaign in the first slot when every slot is empty.
        /// </summary>
        public static void UseCampaign()
        {
            // An active campaign is kept as is; otherwise the first non-null slot is played, so
            // slots null, c, null play slot 1, and with every slot null a Normal Greek campaign is
            // created in slot 0 and played.
            PlayerProfile profile = LoadedProfile();
            if (profile.ActiveCampaign != null)
            {
                return;
            }
            int slot = System.Array.FindIndex(profile.Data.Campaign, c => c != null);
            if (slot < 0)
            {
                slot = 0;
                profile.CreateNewCampaign(slot, ProfileDifficultyId.Normal, GladiatorRaceId.Greek);
            }
            profile.PlayCampaign(slot);
        }

        /// <summary>
        /// The kept profile, read from its file unless it already was.
        /// </summary>
        public static PlayerProfile LoadedProfile()
        {
            // Loading happens only while the profile is not yet ready, so later calls skip it once
            // it is.
            PlayerProfile profile = Manager<PlayerProfile>();
            if (!profile.IsProfileReady)
            {
                profile.LoadForUser();
            }
            return profile;
        }

        /// <summary>
        /// A kept manager; while the first scene builds, their Awake (and Instance) is still to come.
        /// </summary>
        public static T Manager<T>() where T : Component
        {
            // Root objects are searched in order, inactive children included, and the first
            // component found wins; with none in any root, First throws InvalidOperationException.
            return Engine.RootObjects.Select(r => r.GetComponentInChildren<T>(true)).First(c => c != null);
        }

        /// <summary>
        /// A building with its prompt and its hidden screen: selector, slot list and tooltip.
        /// </summary>
        private static T Building<T>(GameObject canvas, string name, string displayName) where T : VillageBuilding
        {
            // The shared building parts: SelectorRootCanvas is the screen itself, and callers add
            // their slots under RootChildrenToBeSelected.
            T building = Kit.Add<T>(name);
            building.DisplayName = displayName;
            building.EnterPromptUI = Kit.Tmp(name + "Prompt", canvas, "", false);
            building.UIRoot = Kit.Ui(name + "Screen", canvas, false);
            Kit.Tmp("Title", building.UIRoot, displayName);
            building.SelectorRootCanvas = building.UIRoot;
            building.Selector = Kit.Ui("Selector", building.UIRoot, false);
            building.RootChildrenToBeSelected = Kit.Ui("Slots", building.UIRoot);
            GameObject tooltip = Kit.Ui("Tooltip", building.UIRoot);
            building.TooltipTitle = Kit.Tmp("TooltipTitle", tooltip).gameObject;
            building.TooltipText = Kit.Tmp("TooltipText", tooltip).gameObject;
            building.TooltipWarningText = Kit.Tmp("TooltipWarning", tooltip, "", false).gameObject;
            return building;
        }

        private static VillageBuilding AmuletStore(GameObject canvas)
        {
            AmuletStoreBuilding store = Building<AmuletStoreBuilding>(canvas, "AmuletStore", "Amulet Store");
            store.ActiveItemGraphicUI = Kit.Tmp("Worn", store.UIRoot, "Worn", false).gameObject;
            // The five amulet slots take their star thresholds and level caps from
            // AmuletStoreBuilding's static getters, so they follow the store's own tables.
            Amulet(store, ArtifactAmuletOfEgyptId.ExtraGoldAmulet, "Amulet of Gold", "More gold from every match.");
            Amulet(store, ArtifactAmuletOfEgyptId.BonusSkillPoint, "Amulet of Wisdom", "Extra skill points.");
            Amulet(store, ArtifactAmuletOfEgyptId.BonusStartingEnergy, "Amulet of Zeal", "Starts each match with the crowd's favour.");
            Amulet(store, ArtifactAmuletOfEgyptId.ExtraTimeForGods, "Amulet of the Gods", "The gods' gifts last longer.");
            Amulet(store, ArtifactAmuletOfEgyptId.TheChosenOne, "The Chosen One", "The crowd throws stones at your foes.");
            return store;
        }

        private static void Amulet(AmuletStoreBuilding store, ArtifactAmuletOfEgyptId id, string name, string description)
        {
            // Each slot object is named after the enum member, for example ExtraGoldAmulet.
            UIEgyptAmuletSlot slot = Kit.Add<UIEgyptAmuletSlot>(id.ToString(), store.RootChildrenToBeSelected);
            slot.Id = id;
            slot.DisplayName = name;
            slot.DisplayDescription = description;
            slot.MinimumStars = AmuletStoreBuilding.GetMinimumStarsForAmulet(id);
            slot.StarsRequiredPerLevel = AmuletStoreBuilding.GetStarsPerLevelForAmulet(id);
            slot.MaxLevels = AmuletStoreBuilding.GetMaximumLevelForAmulet(id);
            Kit.Tmp("Name", slot.gameObject, name);
        }

        private static VillageBuilding CombatTraining(GameObject canvas)
        {
            CombatTrainingBuilding trainer = Building<CombatTrainingBuilding>(canvas, "CombatTraining", "Combat Training");
            // The ability list root is the same Slots object as RootChildrenToBeSelected; tactics
            // get their own root.
            trainer.AbilityListContentRoot = trainer.RootChildrenToBeSelected;
            trainer.TacticsListContentRoot = Kit.Ui("Tactics", trainer.UIRoot);
            // The slot prefab is built through Engine.BuildAsset from this lambda: an icon with a
            // shadow, an empty-slot mark, a dinari text, a Locked text and a level text.
            trainer.SlotPrefab = Engine.BuildAsset(() =>
            {
                UIAbilityBrowserSlot slot = Kit.Add<UIAbilityBrowserSlot>("AbilitySlot");
                slot.IconRef = Kit.Ui("Icon", slot.gameObject).AddComponent<RawImage>();
                slot.IconRef.gameObject.AddComponent<Shadow>();
                slot.EmptySlotIcon = Kit.Ui("Empty", slot.gameObject);
                slot.DinariTextUI = Kit.Tmp("Dinari", slot.gameObject).gameObject;
                slot.LockedIcon = Kit.Tmp("Locked", slot.gameObject, "Locked", false).gameObject;
                slot.LevelText = Kit.Tmp("Level", slot.gameObject);
                return slot.gameObject;
            });
            return trainer;
        }

        private static VillageBuilding GeneralStore(GameObject canvas)
        {
            GeneralStoreBuilding store = Building<GeneralStoreBuilding>(canvas, "GeneralStore", "General Store");
            store.AcceptPurchaseSfx = Kit.Clip("Purchase");
            // Four ability items, each with the match after which it unlocks; the fourth takes its
            // id from AbilityContent.SpearsId.
            StoreItem(store, 132064020524012284, PlayerProfile.MatchId.GreekMatch1);
            StoreItem(store, 132064020524052257, PlayerProfile.MatchId.GreekMatch2);
            StoreItem(store, 132064020523922280, PlayerProfile.MatchId.GreekMatch4);
            StoreItem(store, AbilityContent.SpearsId, PlayerProfile.MatchId.GreekMatch3);

            GameObject armour = Kit.Ui("Armour", store.UIRoot);
            // Two armour slots share one row, and the second names the first as the item it
            // requires; both ids are among those the first Armours call in
            // TournamentScene.AddContent adds when missing.
            UIHeroArmorSlot first = ArmourSlot(armour, 132213762449855698, null);
            ArmourSlot(armour, 132213762449955652, first);
            return store;
        }

        private static void StoreItem(GeneralStoreBuilding store, long id, PlayerProfile.MatchId unlocksAfter)
        {
            AbilityData data = Manager<GameDataManager>().PrefabDatabaseRef.GetPrefab(id).LoadComponentFromGameObject<AbilityData>();
            // The item object is named after the ability's DisplayName; both its default and
            // locked icons are text objects, the locked one prefixed with Locked.
            UIGeneralStoreItem item = Kit.Add<UIGeneralStoreItem>(data.DisplayName, store.RootChildrenToBeSelected);
            item.AbilityDataRef = data;
            item.UnlocksAfterMatch = unlocksAfter;
            item.DefaultIcon = Kit.Tmp("Name", item.gameObject, data.DisplayName).gameObject;
            item.LockedIcon = Kit.Tmp("Locked", item.gameObject, "Locked " + data.DisplayName).gameObject;
        }

        private static UIHeroArmorSlot ArmourSlot(GameObject row, long id, UIHeroArmorSlot requires)
        {
            // The skin comes from the prefab with this id; its display name names the slot and its
            // thumbnail becomes the icon's texture.
            HeroGladiatorWeaponArmorSkin skin = Manager<GameDataManager>().PrefabDatabaseRef.GetPrefab(id).LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>();
            UIHeroArmorSlot slot = Kit.Add<UIHeroArmorSlot>(skin.DisplayName, row);
            slot.Skin = skin;
            slot.RequiresItemUnlocked = requires;
            slot.IconRef = Kit.Ui("Icon", slot.gameObject).AddComponent<RawImage>();
            slot.IconRef.texture = skin.ThumbnailIcon;
            slot.IconRef.gameObject.AddComponent<Shadow>();
            Kit.Tmp("Name", slot.IconRef.gameObject, skin.DisplayName);
            slot.LockedIcon = Kit.Tmp("Locked", slot.gameObject, "Locked " + skin.DisplayName).gameObject;
            // The slot is returned so the next ArmourSlot call can require it.
            return slot;
        }
    }
}
