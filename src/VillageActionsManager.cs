using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The village's input: each frame the hotkeys pressed, and the primary pad's buttons, go to the
/// building the avatar stands in range of. The main key opens a closed building (an error sound
/// if it is locked); while it is open every key goes to its PerformAction. Also dresses
/// gladiators from their gear.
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
    /// Dresses the gladiator: every clothing piece of the armour, shield and weapon sets the
    /// attachment its slot shows. Ids missing from the database are skipped.
    /// </summary>
    public static void RefreshMyGladiator(AvatarClothesSystem clothes, long armorId, long shieldId, long weaponId, List<GladiatorDataStruct.GroupSubskins> activeSkins, GladiatorRaceId race)
    {
        long[] gear = { armorId, shieldId, weaponId };
        for (int i = 0; i < gear.Length; i++)
        {
            PrefabDatabase.WorldPrefabData prefab = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(gear[i]);
            EquipmentItemData data = prefab == null ? null : prefab.LoadComponentFromGameObject<EquipmentItemData>();
            for (int p = 0; data != null && p < data.ClothingPieces.Count; p++)
            {
                clothes.ShowAttachment(data.ClothingPieces[p].Slot, data.ClothingPieces[p].AttachmentName);
            }
        }
    }
}
