/*
 * Runs the village amulet store. The store is a singleton building whose UI lists amulet slots as
 * the children of RootChildrenToBeSelected, lets a controller move a selector across them, and
 * shows a tooltip for the selected slot. An amulet's level comes from the campaign's total stars:
 * it is 1 until stars pass a shared threshold, then rises by one for each fixed number of stars
 * above that threshold, capped per amulet. The static Get...ForAmulet methods turn that level into
 * a bonus value that ShowTooltip prints, and DoesOwnAllAmulets reuses the formula on activation to
 * grant an achievement. Leaving the store trims overspent skill upgrades before the UI closes.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class AmuletStoreBuilding : VillageBuilding
{
	/// <summary>
	/// Awake sets this and OnDestroy clears it, so Instance is null while no store exists; a second
	/// store's Awake would overwrite the first.
	/// </summary>
	private static AmuletStoreBuilding _instance;
	public static AmuletStoreBuilding Instance
	{
		get { return _instance; }
	}

	protected override void Awake()
	{
		base.Awake();
		_instance = this;
	}

	virtual protected void OnDestroy()
	{
		_instance = null;
	}

    public override bool IsUnlocked()
    {
        return SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsAmuletsUnlocked();
    }

    public override void OnActivate()
    {
        base.OnActivate();

		// Opens the panel first; when a selector is present it is then placed on the first child
		// slot, and that slot's tooltip is shown so the panel opens with a description filled in.
		ShowUI(null, null);

		if (Selector != null)
		{
			SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(
				Selector,
				RootChildrenToBeSelected.transform.GetChild(0).gameObject,
				SelectorRootCanvas,
				false);
			ShowTooltip(RootChildrenToBeSelected.transform.GetChild(0).GetComponent<UIEgyptAmuletSlot>());
		}

		// Runs on every activation, so the achievement unlock is requested each time the check
		// passes, not only the first time.
		if (Instance.DoesOwnAllAmulets())
			SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.FAVORGODS_ACH);
    }

	/// <summary>
	/// Returns true only when every active slot's level reaches its MaxLevels; inactive slots are
	/// skipped. The level here is not clamped, so the check uses &lt;.
	/// </summary>
	public bool DoesOwnAllAmulets()
	{
		int totalStarsRight = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();
		List<UIEgyptAmuletSlot> slots = new List<UIEgyptAmuletSlot>();
		for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
		{
			slots.Add(RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UIEgyptAmuletSlot>());
		}

		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		for (int i = 0; i < slots.Count; i++)
		{
			 if (!slots[i].gameObject.activeSelf)
            {
				continue;
            }

			// Uses the shared threshold and the per-id step from GetStarsPerLevelForAmulet, but
			// compares against the slot's own MaxLevels. Example: a step of 16 with 90 stars over
			// the threshold gives 1 + 90 / 16 = 6.
			int minimumStars = GetMinimumStarsForAmulet(slots[i].Id);

			int actualLevel = 1;
			if ((actualStars - minimumStars) > 0)
				actualLevel += (actualStars - minimumStars) / GetStarsPerLevelForAmulet(slots[i].Id);
			
			if (actualLevel < slots[i].MaxLevels)
				return false;
		}
		return true;
	}

	void SetActiveItem()
	{
		// Hides the active marker first, so it stays hidden if no slot's Id matches the worn
		// amulet; otherwise it moves to the first matching slot.
		ActiveItemGraphicUI.SetActive(false);

		List<UIEgyptAmuletSlot> slots = new List<UIEgyptAmuletSlot>();
		for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
		{
			slots.Add(RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UIEgyptAmuletSlot>());
		}
		for (int i = 0; i < slots.Count; i++)
		{
			if (slots[i].Id == SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing)
			{
				SetActiveItemTo(slots[i].gameObject, 1);
				return;
			}
		}
	}

	public override void PerformAction(HotkeyId id, GamepadInput controller)
	{
		// Ignores all input while any screen fade is running.
		if (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
			return;

		// Rebuilt on each call from the current children, so every child is passed in hierarchy
		// order, whether or not it is active.
		List<GameObject> slots = new List<GameObject>();
		for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
		{
			slots.Add(RootChildrenToBeSelected.transform.GetChild(i).gameObject);
		}
		if (id == HotkeyId.MoveLeft)
		{
			SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(
				Selector,
				slots.ToArray(),
				SelectorRootCanvas,
				false,
				false,
				true);
			UIEgyptAmuletSlot uiSlot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();
			ShowTooltip(uiSlot);
		}
		else if (id == HotkeyId.MoveRight)
		{
			SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(
				Selector,
				slots.ToArray(),
				SelectorRootCanvas,
				false,
				false,
				true);
			UIEgyptAmuletSlot uiSlot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();
			ShowTooltip(uiSlot);
		}
		else if (id == HotkeyId.MoveUp)
		{
			// Steps back three slots one call at a time, and only the final position's tooltip is
			// shown afterwards.
			for (int i = 0; i < 3; i++)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(
								Selector,
								slots.ToArray(),
								SelectorRootCanvas,
								false,
								false,
								(i == 3));
			}
			UIEgyptAmuletSlot uiSlot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();
			ShowTooltip(uiSlot);
		}
		else if (id == HotkeyId.MoveDown)
		{
			// Mirrors MoveUp: three single steps forward, then one tooltip refresh.
			for (int i = 0; i < 3; i++)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(
								Selector,
								slots.ToArray(),
								SelectorRootCanvas,
								false,
								false,
								(i == 3));
			}
			UIEgyptAmuletSlot uiSlot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();
			ShowTooltip(uiSlot);
		}
		else if (id == HotkeyId.MainActionButton)
		{
			// Delegates the purchase or equip behaviour to the selected slot's own OnActivate.
			UIEgyptAmuletSlot uiSlot = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();
			uiSlot.OnActivate();
		}
		else if (id == HotkeyId.FourthActionButton)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
			SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutAmulets, false);
		}
		else if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
		{
			// Leaves through whichever building VillageActionsManager holds as
			// BuildingInShopingRange. The secondary button counts only when a controller is
			// supplied, while Menu works either way.
			SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange.OnLeave();
		}
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void OnLeave(bool callEnterRange = true)
	{
		// A negative balance means more upgrades are recorded than points allow. One entry is
		// removed from the end of UpgradedSkills per missing point, so -2 drops the two most
		// recent upgrades.
		if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetSkillPointsAvailable() < 0)
		{
			int overspentPoints = Mathf.Abs(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetSkillPointsAvailable());
			for (int i = 0; i < overspentPoints; i++)
			{
				SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.UpgradedSkills.RemoveAt(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.UpgradedSkills.Count - 1);
			}
		}

		// Trimming happens before the base leave logic and CloseUI run, so both see the corrected
		// upgrade list.
		base.OnLeave(callEnterRange);
		CloseUI();
	}

	public static int GetExtraGoldForAmulet()
	{
		// Level is 1 at or below the threshold, then grows by integer division and is clamped to
		// the table maximum. Example: 20 stars over the threshold gives 1 + 20 / 9 = 3, so the
		// method returns 12.
		int minimumStars = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet);
		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		int actualLevel = 1;
		if ((actualStars - minimumStars) > 0)
			actualLevel += (actualStars - minimumStars) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet);
		if (actualLevel > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
			actualLevel = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet);

		return actualLevel * 4;
	}

	public static int GetExtraBonusEnergyForAmulet()
	{
		// Example: 100 stars over the threshold gives 1 + 100 / 8 = 13, which is clamped to 10 and
		// returns 60.
		int minimumStars = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy);
		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		int actualLevel = 1;
		if ((actualStars - minimumStars) > 0)
			actualLevel += (actualStars - minimumStars) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy);
		if (actualLevel > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy))
			actualLevel = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy);

		return actualLevel * 6;
	}

	public static int GetExtraSkillPointsForAmulet()
	{
		// The level itself is the bonus. Example: 60 stars over the threshold gives 1 + 60 / 25 =
		// 3, which is exactly the cap.
		int minimumStars = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint);
		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		int actualLevel = 1;
		if ((actualStars - minimumStars) > 0)
			actualLevel += (actualStars - minimumStars) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint);
		if (actualLevel > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint))
			actualLevel = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint);

		return actualLevel;
	}

	public static float GetExtraTimeForGodsForAmulet()
	{
		// Each level adds half a unit. Example: 35 stars over the threshold gives 1 + 35 / 10 = 4,
		// which returns 2.0.
		int minimumStars = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods);
		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		int actualLevel = 1;
		if ((actualStars - minimumStars) > 0)
			actualLevel += (actualStars - minimumStars) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods);
		if (actualLevel > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods))
			actualLevel = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods);

		return actualLevel * 0.5f;
	}

	public static Vector2 GetTimesToThrowStonesAmulet()
	{
		// Unlike the other getters, the clamped level and the maximum are handed to
		// ArenaCrowndManager, which returns the cooldown range shown in the tooltip.
		int minimumStars = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne);
		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		int actualLevel = 1;
		if ((actualStars - minimumStars) > 0)
			actualLevel += (actualStars - minimumStars) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne);
		if (actualLevel > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne))
			actualLevel = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne);

		return ArenaCrowndManager.GetActualCooldownForThrowStonesBasedOnAmuletPower(actualLevel, GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne));
	}

	public static int GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId id)
	{
		// Ignores id, so every amulet shares the campaign's single unlock threshold.
		return PlayerProfile.CampaignData.StarsToUnlockAmulets;
	}

	public static int GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId id)
	{
		// Stars needed for each level above 1. An id not listed here gets 0.
		switch (id)
		{
			case ArtifactAmuletOfEgyptId.TheChosenOne:
				return 16;
			case ArtifactAmuletOfEgyptId.BonusSkillPoint:
				return 25;
			case ArtifactAmuletOfEgyptId.BonusStartingEnergy:
				return 8;
			case ArtifactAmuletOfEgyptId.ExtraGoldAmulet:
				return 9;
			case ArtifactAmuletOfEgyptId.ExtraTimeForGods:
				return 10;
			default:
				return 0;
		}
	}

	public static int GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId id)
	{
		// Level cap per amulet, used by the static getters. An id not listed here gets 0.
		switch (id)
		{
			case ArtifactAmuletOfEgyptId.TheChosenOne:
				return 6;
			case ArtifactAmuletOfEgyptId.BonusSkillPoint:
				return 3;
			case ArtifactAmuletOfEgyptId.BonusStartingEnergy:
				return 10;
			case ArtifactAmuletOfEgyptId.ExtraGoldAmulet:
				return 8;
			case ArtifactAmuletOfEgyptId.ExtraTimeForGods:
				return 8;
			default:
				return 0;
		}
	}

	public void ShowTooltip(UIEgyptAmuletSlot slot)
	{
		// Resets tooltip visibility on every call, re-showing the panel, title and text and hiding
		// the warning line.
		TooltipTitle.transform.parent.gameObject.SetActive(true);
		TooltipTitle.gameObject.SetActive(true);
		TooltipText.gameObject.SetActive(true);
		TooltipWarningText.gameObject.SetActive(false);

		TooltipTitle.GetComponent<TextMeshProUGUI>().text = slot.DisplayName;

		// Every BaseScriptData on the slot adds its own text after the description, in the order
		// GetComponents returns them.
		BaseScriptData[] relatedScripts = slot.GetComponents<BaseScriptData>();

		ArtifactLevelingConfiguration config = null;
		for (int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling.Count; i++)
		{
			if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing == SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling[i].Id)
			{
				config = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AmuletLeveling[i];
				break;
			}
		}

		// The printed level line uses the slot's own MinimumStars, StarsRequiredPerLevel and
		// MaxLevels, while the bonus line further down comes from the static getters and their
		// switch tables.
		int minimumStars = slot.MinimumStars;
		int actualStars = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved();

		// Refreshes the active marker each time a tooltip is shown.
		SetActiveItem();

		TooltipText.GetComponent<TextMeshProUGUI>().text = slot.DisplayDescription;
		TooltipText.GetComponent<TextMeshProUGUI>().text += "\n";
		for (int i = 0; i < relatedScripts.Length; i++)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += relatedScripts[i].GetTooltipDescription();
		}

		// Same formula as the static getters, clamped to the slot's MaxLevels.
		int actualLevel = 1;
		if ((actualStars - minimumStars) > 0)
			actualLevel += (actualStars - minimumStars) / slot.StarsRequiredPerLevel;
		if (actualLevel > slot.MaxLevels)
			actualLevel = slot.MaxLevels;

		// Only these five ids add a bonus line; any other id skips straight to the level line.
		if (slot.Id == ArtifactAmuletOfEgyptId.TheChosenOne)
		{
			Vector2 cooldown = GetTimesToThrowStonesAmulet();
			TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n每 {0} - {1}秒 ", cooldown.x.ToString("F1"), cooldown.y.ToString("F1"));
		}
		else if (slot.Id == ArtifactAmuletOfEgyptId.BonusSkillPoint)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += "\n加 成 :" + ColorCodeOrange(string.Format("+{0}", GetExtraSkillPointsForAmulet()));
		}
		else if (slot.Id == ArtifactAmuletOfEgyptId.ExtraGoldAmulet)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += "\n加 成 :" + ColorCodeOrange(string.Format("+{0}%金 币 ", GetExtraGoldForAmulet()));
		}
		else if (slot.Id == ArtifactAmuletOfEgyptId.ExtraTimeForGods)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += "\n加 成 :" + ColorCodeOrange(string.Format("+{0}秒 ", GetExtraTimeForGodsForAmulet()));
		}
		else if (slot.Id == ArtifactAmuletOfEgyptId.BonusStartingEnergy)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += "\n加 成 :" + ColorCodeOrange(string.Format("{0}%能 量 ", GetExtraBonusEnergyForAmulet()));
		}

		TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\n等 级 ： " + ColorCodeOrange(actualLevel.ToString() + "/" + slot.MaxLevels.ToString());
		// A clamped level equal to MaxLevels prints the maximum text instead of a next-level
		// target.
		if (actualLevel >= slot.MaxLevels)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += "\nMaximum";
		}
		else
		{
			// Stars needed for the next level. Example: level 3 with a step of 9 needs 9 × 3 = 27
			// stars over the threshold, which is the point where (stars - threshold) / 9 first
			// reaches 3.
			int starsInNextLevel = (slot.StarsRequiredPerLevel * actualLevel) + minimumStars;
			TooltipText.GetComponent<TextMeshProUGUI>().text += "\n下 一 级 生 效 星 数 ： " + ColorCodeOrange(starsInNextLevel.ToString() + "星 ");
		}

		// Marks the slot as active only when its Id matches the amulet the gladiator is wearing.
		if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing == slot.Id)
		{
			TooltipText.GetComponent<TextMeshProUGUI>().text += ColorCodeOrange("\n\nActive");
		}
	}
}
