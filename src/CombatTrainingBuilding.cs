/*
 * Builds and drives the combat-training ability browser: on Awake it fills AbilityListContentRoot
 * with one slot per available Combat-group ability from the prefab database, ordered by unlock
 * level. Entering the building refreshes each slot's state and grayscale, opens the UI and puts
 * the selector on the first slot, whose tooltip is then shown. After that, PerformAction turns
 * hotkeys into selector moves, which rebuild the tooltip, or into learn, unlearn, tutorial or
 * leave actions on the selected slot. A static Instance points at the live object between Awake
 * and OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CombatTrainingBuilding : VillageBuilding
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the building wakes and
    /// after it is destroyed.
    /// </summary>
    private static CombatTrainingBuilding _instance;
    public static CombatTrainingBuilding Instance { get { return _instance; } }

    /// <summary>
    /// Instantiated once per listed ability; RefreshBrowser and UpdateBrowserStatus read a
    /// UIAbilityBrowserSlot from each copy, so the prefab must carry that component.
    /// </summary>
    public GameObject SlotPrefab;

    public GameObject AbilityListContentRoot;
    public GameObject TacticsListContentRoot;
    /// <summary>
    /// Assigned in OnActivate, and only when a Selector exists; PerformAction collects the
    /// navigable slots from this root.
    /// </summary>
    private GameObject ActiveListContentRoot;

    public System.Action<AbilityData> OnSelectedAbilityAction;

    protected override void Awake()
    {
        base.Awake();

        _instance = this;

        // The slot list is built once, when the object wakes; later visits only refresh slot
        // states through UpdateBrowserStatus.
        RefreshBrowser();
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    public override bool IsUnlocked()
    {
        return SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsCombatTrainerUnlocked(false);
    }

    public override void OnActivate()
    {
        base.OnActivate();

        // Slot states are refreshed before the UI is shown, so progress made since the last visit
        // is reflected.
        UpdateBrowserStatus();

        ShowUI();

        if (Selector != null)
        {
            ActiveListContentRoot = AbilityListContentRoot;

            // The selector starts on the first child, which after RefreshBrowser is the ability
            // with the lowest unlock level.
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(Selector, ActiveListContentRoot.transform.GetChild(0).gameObject, SelectorRootCanvas);
            ShowTooltip(ActiveListContentRoot.transform.GetChild(0).GetComponent<UIAbilityBrowserSlot>());
        }
    }

    public override void OnLeave(bool callEnterRange = true)
    {
        base.OnLeave(callEnterRange);

        CloseUI();
    }

    private void RefreshBrowser()
    {
        // First: build list of active skills
        List<AbilityData> activeSkillsStorage = new List<AbilityData>();

        // Every prefab in the database is scanned; prefabs without an AbilityData component give
        // null and are skipped.
        for (int i = 0; i < SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.Prefabs.Count; i++)
        {
            AbilityData ad = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.Prefabs[i].LoadComponentFromGameObject<AbilityData>();

            // Only Combat-group abilities that are still available in the game are listed.
            if (ad != null && ad.IsNoLongerAvailableInTheGame == false && ad.Group == AbilityGroup.Combat)
            {
                activeSkillsStorage.Add(ad);
            }
        }

        // clear children
        while (AbilityListContentRoot.transform.childCount > 0)
        {
            // The child is detached before Destroy because Destroy only takes effect at the end of
            // the frame; without SetParent(null) childCount would never drop and this loop would
            // not end.
            GameObject toRemove = AbilityListContentRoot.transform.GetChild(0).gameObject;
            toRemove.transform.SetParent(null);

            Destroy(toRemove);
        }

        List<AbilityData> abilityListSortedByLevel = new List<AbilityData>();

        // Orders the abilities by MinimumLevelRequiredToUnlock with one pass per level from 0 to
        // 99, keeping prefab-database order within a level. For example, levels [3, 1, 3] come out
        // as [1, 3, 3], with the two level-3 abilities in their original order. An ability whose
        // level lies outside 0..99 matches no pass and gets no slot.
        for (int i = 0; i <= 99; i++)
        {
            for (int j = 0; j < activeSkillsStorage.Count; j++)
            {
                if (activeSkillsStorage[j].MinimumLevelRequiredToUnlock == i)
                {
                    abilityListSortedByLevel.Add(activeSkillsStorage[j]);
                }
            }
        }

        for (int i = 0; i < abilityListSortedByLevel.Count; i++)
        {
            GameObject newObj = GameObject.Instantiate(SlotPrefab);

            // SetParent keeps the world transform, so the local scale can change under a scaled
            // canvas; the next line resets it to one.
            newObj.transform.SetParent(AbilityListContentRoot.transform);
            newObj.transform.localScale = Vector3.one;

            UIAbilityBrowserSlot slot = newObj.GetComponent<UIAbilityBrowserSlot>();
            slot.SlotType = UIAbilityBrowserSlot.SlotTypeId.Combat;
            slot.AbilityRef = abilityListSortedByLevel[i];

            slot.IconRef.texture = abilityListSortedByLevel[i].Icon;

            slot.IconRef.gameObject.SetActive(true);
            // A listed slot always has an ability, so the icon is shown and the empty-slot and
            // currency visuals are hidden.
            slot.EmptySlotIcon.SetActive(false);
            slot.DinariTextUI.SetActive(false);

            slot.SetStateForSlot();
            slot.SetLevel();
        }
    }

    /// <summary>
    /// Returns true only when every required ability's UniqueAssetId is in the campaign's
    /// UpgradedSkills; an ability with no requirements always returns true.
    /// </summary>
    public bool CanUpgradeSlot(UIAbilityBrowserSlot slot)
    {
        for (int i = 0; i < slot.AbilityRef.RequiredAbilities.Length; i++)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.UpgradedSkills.Contains(slot.AbilityRef.RequiredAbilities[i].UniqueAssetId) == false)
            {
                return false;
            }
        }

        return true;
    }

    public void UpdateBrowserStatus()
    {
        // Walks the existing slots in list order, re-evaluating state and level and graying out
        // each slot that is still locked.
        for (int i = 0; i < AbilityListContentRoot.transform.childCount; i++)
        {
            UIAbilityBrowserSlot slot = AbilityListContentRoot.transform.GetChild(i).GetComponent<UIAbilityBrowserSlot>();

            slot.SetStateForSlot();
            slot.SetLevel();

            if (slot.IsUnlocked())
            {
                slot.DisableGrayscale();
            }
            else
            {
                slot.EnableGrayscale();
            }
        }
    }

    public void ShowTooltip(UIAbilityBrowserSlot slot)
    {
        // The tooltip is left as it was when there is no slot or the slot has no ability.
        if (slot == null || slot.AbilityRef == null) return;

        TooltipTitle.transform.parent.gameObject.SetActive(true);

        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.gameObject.SetActive(false);

        // A locked slot shows no title, a placeholder body and a warning with the required level,
        // and then returns before any other tooltip text is built.
        if (slot.IsUnlocked() == false)
        {
            TooltipTitle.GetComponent<TextMeshProUGUI>().text = string.Empty;
            TooltipText.GetComponent<TextMeshProUGUI>().text = GetLockedQuestionMark();

            TooltipWarningText.SetActive(true);

            TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "需 要 等 级 " + slot.AbilityRef.MinimumLevelRequiredToUnlock.ToString();

            return;
        }

        TooltipTitle.GetComponent<TextMeshProUGUI>().text = slot.AbilityRef.DisplayName;

        BaseScriptData[] scripts = slot.AbilityRef.GetComponents<BaseScriptData>();

        // The body starts with the current level over MaxLevelToUpgrade, then the basic
        // description, then one line of text from each BaseScriptData component on the ability.
        TooltipText.GetComponent<TextMeshProUGUI>().text = "等 级 ： " + SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetAbilityLevel(slot.AbilityRef.UniqueAssetId) + "/" + slot.AbilityRef.MaxLevelToUpgrade.ToString();
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n";
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n";
        TooltipText.GetComponent<TextMeshProUGUI>().text += slot.AbilityRef.BasicDescription;
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n";

        for (int i = 0; i < scripts.Length; i++)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += scripts[i].GetTooltipDescription();
        }

        if (slot.AbilityRef.UsesCharges)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n可 使 用 {0}次 ", slot.AbilityRef.Charges);
        }

        // The keyboard list holds the older hotkeys first, followed by the current one.
        List<HotkeyId> directHotkeysToCheck = new List<HotkeyId>();
        directHotkeysToCheck.AddRange(slot.AbilityRef.TriggersWithHotkeyHistory_Keyboard);
        directHotkeysToCheck.Add(slot.AbilityRef.TriggersWithHotkey_Keyboard);

        // With a gamepad connected, the keyboard keys are dropped; the controller keys, current
        // one first, are added only when the current controller hotkey is defined, so otherwise
        // the list stays empty and the ability is shown as passive.
        if (GenericGamepadInput.IsGamePadConnectedOnPC())
        {
            directHotkeysToCheck.Clear();

            if (slot.AbilityRef.TriggersWithHotkey_ControllerForPC != HotkeyId.Undefined)
            {
                directHotkeysToCheck.Add(slot.AbilityRef.TriggersWithHotkey_ControllerForPC);
                directHotkeysToCheck.AddRange(slot.AbilityRef.TriggersWithHotkeyHistory_ControllerForPC);
            }
        }

        // Undefined entries are removed in place, and i is stepped back so the entry that moves
        // into the freed index is checked too. For example, [Undefined, A, Undefined] becomes [A].
        for (int i = 0; i < directHotkeysToCheck.Count; i++)
        {
            if (directHotkeysToCheck[i] == HotkeyId.Undefined)
            {
                directHotkeysToCheck.RemoveAt(i);
                i--;
            }
        }

        if (directHotkeysToCheck.Count > 0)
        {
            // Keyboard or controller keys
            string mainKeyText = string.Empty;
            // Joins the keys with " + ", as sprite tags on a gamepad or as key names on a
            // keyboard; two keys Q and E give "Q + E".
            for (int i = 0; i < directHotkeysToCheck.Count; i++)
            {
                if(GenericGamepadInput.IsGamePadConnectedOnPC())
                {
                    mainKeyText += string.Format("<sprite={0}>", GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(directHotkeysToCheck[i])));
                }
                else
                {
                    mainKeyText += SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(directHotkeysToCheck[i]);
                }

                if (i + 1 < directHotkeysToCheck.Count)
                {
                    mainKeyText += " + ";
                }
            }

            // Special maneuver buttons (for items and abilities)
            string specialManeuverKeyText = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.FourthActionButton);

            string heldLeftTriggerText = string.Empty;
            bool showHeldLeftTrigger = false;

            if(GenericGamepadInput.IsGamePadConnectedOnPC())
            {
                // On a gamepad, the special-maneuver text is replaced by the sprite for the button
                // mapped to SixthActionButton, and the held-trigger prefix is enabled only for
                // abilities that require it.
                specialManeuverKeyText = string.Format("<sprite={0}>", GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(HotkeyId.SixthActionButton)));

                if(slot.AbilityRef.MustHoldLeftTriggerForGamepads)
                {
                    showHeldLeftTrigger = true;
                }
            }
            
            if(showHeldLeftTrigger)
            {
                heldLeftTriggerText = string.Format("Hold {0}", string.Format("<sprite={0}>", GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(HotkeyId.SixthActionButton))));
                TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\n" + heldLeftTriggerText + string.Format(" and press {0} to use", mainKeyText);
            }
            else
            {
                string directKeysPrefix = "\n\n按 下 ";
                // Abilities triggered by holding the button use the hold prefix instead of the
                // press prefix.
                if(slot.AbilityRef.TriggersByHavingButtonDown)
                {
                    directKeysPrefix = "\n\n按 住 ";
                }

                TooltipText.GetComponent<TextMeshProUGUI>().text += directKeysPrefix + string.Format("{0}使 用 ", mainKeyText);
            }

            if (slot.AbilityRef.TriggersByHavingButtonDown)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n按 {0}使 用 特 殊 技 能 ", specialManeuverKeyText);
            }

            // Combos
            if (slot.AbilityRef.TriggersAsCombo == ComboHotkeyId.BlockMustBeActive)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("， 当 格 挡 时 ");
            }
            else if (slot.AbilityRef.TriggersAsCombo == ComboHotkeyId.RunMustBeActive)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("， 当 奔 跑 时 ");
            }

            if (slot.AbilityRef.AlternativeTriggersAsCombo == ComboHotkeyId.RunMustBeActive)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("或 奔 跑 时 ");
            }
        }
        else
        {
            // No defined hotkey remains, so the ability is marked passive.
            TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n\nPassive");
        }

        // Bottom warning text
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetAbilityLevel(slot.AbilityRef.UniqueAssetId) == 0)
        {
            // Required abilities
            string requiredList = string.Empty;
            // Collects the display names of required abilities that are not yet in UpgradedSkills,
            // separated by commas.
            for (int i = 0; i < slot.AbilityRef.RequiredAbilities.Length; i++)
            {
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.UpgradedSkills.Contains(slot.AbilityRef.RequiredAbilities[i].UniqueAssetId) == false)
                {
                    if (requiredList != string.Empty)
                    {
                        requiredList += ", ";
                    }

                    requiredList += slot.AbilityRef.RequiredAbilities[i].DisplayName;
                }
            }

            if (requiredList != string.Empty)
            {
                TooltipWarningText.gameObject.SetActive(true);
                TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "<size=34>Requires the following abilities</size>\n" + requiredList;
            }
            else if (slot.CanAfford(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetSkillPointsAvailable()) == false)
            {
                TooltipWarningText.gameObject.SetActive(true);
                TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "无 技 能 点 可 用 ";
            }
        }
        else
        {
            if (slot.CanAfford(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetSkillPointsAvailable()) == false)
            {
                TooltipWarningText.gameObject.SetActive(true);
                TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "无 技 能 点 可 用 ";
            }
        }
    }

    #region Controller
    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        // Input is ignored while any screen fade is running.
        if (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade() == true) return;

        // Snapshot of the navigable slots, passed to the SelectorManager for every move below.
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < ActiveListContentRoot.transform.childCount; i++)
        {
            children.Add(ActiveListContentRoot.transform.GetChild(i).gameObject);
        }

        if (id == HotkeyId.MoveLeft)
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(Selector, children.ToArray(), SelectorRootCanvas, false, false, true);
            UIAbilityBrowserSlot slot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>();

            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MoveRight)
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(Selector, children.ToArray(), SelectorRootCanvas, false, false, true);
            UIAbilityBrowserSlot slot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>();
            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MoveUp)
        {
            // Up and down step the selector four slots; the last argument is true only on the
            // final step.
            for (int i = 0; i < 4; i++)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(Selector, children.ToArray(), SelectorRootCanvas, false, false, i == 3);
            }

            UIAbilityBrowserSlot slot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>();
            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MoveDown)
        {
            for (int i = 0; i < 4; i++)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(Selector, children.ToArray(), SelectorRootCanvas, false, false, i == 3);
            }

            UIAbilityBrowserSlot slot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>();

            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MainActionButton)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            // The main button activates the selected slot and the third button unlearns it; both
            // play the accept sound first.
            SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>().OnActivate();
        }
        else if (id == HotkeyId.ThirdActionButton)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>().Unlearn();
        }
        else if (id == HotkeyId.FourthActionButton)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutCombatTraining, false);
        }
        else if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
        {
            // Leave building
            SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange.OnLeave(true);
        }
    }
    #endregion
}
