using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The village's input: each frame the hotkeys pressed, and the primary pad's buttons, go to the
/// building the avatar stands in range of. The main key opens a closed building (an error sound if it is locked); while it is
/// open every key goes to its PerformAction. Also dresses gladiators from their gear.
/// </summary>
public class VillageActionsManager : SingletonMonoBehaviour<VillageActionsManager>
{
    public enum ArriveAtCityFromWhereId
    {
        FromMainMenu,
        FromArena,
        FromGreekOrAfrikanOutro
    }

    /// <summary>
    /// Where the player came from, set by whoever loads the village.
    /// </summary>
    public static ArriveAtCityFromWhereId ArriveId;

    /// <summary>
    /// Set by the avatar's walking; null when no building is near.
    /// </summary>
    [System.NonSerialized]
    public VillageBuilding BuildingInShopingRange;

    GamepadInput ListenedPad;

    protected override void OnDestroy()
    {
        if (ListenedPad != null)
        {
            ListenedPad.OnButtonDownEvent.Remove(OnPadButtonDown);
        }
        base.OnDestroy();
    }

    private void OnPadButtonDown(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId)
    {
        PerformAction(InputManager.PadHotkey(buttonId), gamePad);
    }

    private void Update()
    {
        GamepadManager pads = SingletonMonoBehaviour<GamepadManager>.Instance;
        if (pads != null && pads.PrimaryGamepad != null && pads.PrimaryGamepad != ListenedPad)
        {
            ListenedPad = pads.PrimaryGamepad;
            ListenedPad.OnButtonDownEvent.Add(OnPadButtonDown);
        }

        if (BuildingInShopingRange == null)
        {
            return;
        }

        List<GameSettings.HotkeyData> hotkeys = SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys;
        for (int i = 0; i < hotkeys.Count; i++)
        {
            if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionDown(hotkeys[i].ActionId))
            {
                PerformAction(hotkeys[i].ActionId, null);
            }
        }
    }

    private void PerformAction(HotkeyId id, GamepadInput controller)
    {
        VillageBuilding building = BuildingInShopingRange;
        if (building == null)
        {
            return;
        }

        if (building.IsOpen)
        {
            building.PerformAction(id, controller);
        }
        else if (id == HotkeyId.MainActionButton)
        {
            if (building.IsUnlocked())
            {
                building.OnActivate();
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
            }
        }
    }

    /// <summary>
    /// Dresses the gladiator: the race's skin, then the armour's textures with its always-on parts
    /// and the part chosen in each group (its default when none is chosen) are drawn into the
    /// atlas, and every clothing piece of the armour, shield and weapon sets the attachment its
    /// slot shows and is drawn where that attachment lies. Ids missing from the database are
    /// skipped.
    /// </summary>
    public static void RefreshMyGladiator(AvatarClothesSystem clothes, long armorId, long shieldId, long weaponId, List<GladiatorDataStruct.GroupSubskins> activeSkins, GladiatorRaceId race)
    {
        clothes.ClearAtlas();
        clothes.DrawIntoAtlas(clothes.GetSkinForRace(race), Vector2.zero);

        long[] gear = { armorId, shieldId, weaponId };
        for (int i = 0; i < gear.Length; i++)
        {
            PrefabDatabase.WorldPrefabData prefab = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(gear[i]);
            if (prefab == null)
            {
                continue;
            }

            HeroGladiatorWeaponArmorSkin skin = prefab.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>();
            if (skin != null)
            {
                DrawSkinParts(clothes, skin.Textures);
                if (skin.AlwaysActiveSkinParts != null)
                {
                    DrawSkinParts(clothes, skin.AlwaysActiveSkinParts.Textures);
                }
                for (int g = 0; skin.Subskins != null && g < skin.Subskins.Length; g++)
                {
                    HeroGladiatorSubskin part = GetChosenPart(skin.Subskins[g], activeSkins);
                    if (part != null)
                    {
                        DrawSkinParts(clothes, part.Textures);
                    }
                }
            }

            EquipmentItemData data = prefab.LoadComponentFromGameObject<EquipmentItemData>();
            for (int p = 0; data != null && p < data.ClothingPieces.Count; p++)
            {
                Spine.Attachment attachment = clothes.ShowAttachment(data.ClothingPieces[p].Slot, data.ClothingPieces[p].AttachmentName);
                if (attachment != null)
                {
                    clothes.DrawIntoAtlas(data.ClothingPieces[p].Texture, clothes.GetUV(attachment));
                }
            }
        }
    }

    private static void DrawSkinParts(AvatarClothesSystem clothes, Texture2D[] textures)
    {
        for (int i = 0; textures != null && i < textures.Length; i++)
        {
            clothes.DrawIntoAtlas(textures[i], Vector2.zero);
        }
    }

    /// <summary>
    /// The part the player chose in the group, else the group's default part, else none.
    /// </summary>
    private static HeroGladiatorSubskin GetChosenPart(HeroGladiatorGroupSubskin group, List<GladiatorDataStruct.GroupSubskins> activeSkins)
    {
        for (int i = 0; activeSkins != null && i < activeSkins.Count; i++)
        {
            if (activeSkins[i].GroupId == group.GroupId && activeSkins[i].SkinIndex >= 0 && activeSkins[i].SkinIndex < group.SkinParts.Length)
            {
                return group.SkinParts[activeSkins[i].SkinIndex];
            }
        }

        for (int i = 0; i < group.SkinParts.Length; i++)
        {
            if (group.SkinParts[i].IsDefault)
            {
                return group.SkinParts[i];
            }
        }

        return null;
    }
}
