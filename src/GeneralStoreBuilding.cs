/*
 * Opening the building shows its UI, puts the selector on the first item and shows that item's
 * tooltip; leaving closes the UI. Hotkeys move the selection, buy through the selected
 * UIGeneralStoreItem, or leave, and every move refreshes the tooltip from the newly selected item.
 * The static Instance is set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Village shop of store items: each sells four charges of an item for dinari once its match is
/// won. The tooltip tells the price, the purse and why a purchase cannot be made.
/// </summary>
public class GeneralStoreBuilding : VillageBuilding
{
    private static GeneralStoreBuilding _instance;
    public static GeneralStoreBuilding Instance { get { return _instance; } }

    public AudioClip AcceptPurchaseSfx;

    protected override void Awake()
    {
        base.Awake();
        // The last store to wake becomes Instance.
        _instance = this;
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    public override void OnActivate()
    {
        base.OnActivate();

        ShowUI();

        // Needs RootChildrenToBeSelected to have at least one child, which is selected first.
        GameObject first = RootChildrenToBeSelected.transform.GetChild(0).gameObject;
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(Selector, first, SelectorRootCanvas);
        ShowTooltip(first.GetComponent<UIGeneralStoreItem>());
    }

    public override void OnLeave(bool callEnterRange = true)
    {
        base.OnLeave(callEnterRange);

        CloseUI();
    }

    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        // No input is taken while any screen fade runs, so a purchase or leave cannot start
        // mid-transition.
        if (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade()) return;

        // Rebuilt on every call from the children in hierarchy order, which is the order the
        // selector steps through.
        List<GameObject> items = new List<GameObject>();
        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            items.Add(RootChildrenToBeSelected.transform.GetChild(i).gameObject);
        }

        if (id == HotkeyId.MoveLeft || id == HotkeyId.MoveUp)
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(Selector, items.ToArray(), SelectorRootCanvas, false, false, true);
            ShowTooltip(SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIGeneralStoreItem>());
        }
        else if (id == HotkeyId.MoveRight || id == HotkeyId.MoveDown)
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(Selector, items.ToArray(), SelectorRootCanvas, false, false, true);
            ShowTooltip(SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIGeneralStoreItem>());
        }
        else if (id == HotkeyId.MainActionButton)
        {
            // The purchase itself is left to the selected item's own OnActivate.
            SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIGeneralStoreItem>().OnActivate();
        }
        else if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
        {
            SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange.OnLeave(true);
        }
    }

    /// <summary>
    /// Name, description, price and purse, the charges left when it is the item carried, and a
    /// warning when the item is locked or too dear.
    /// </summary>
    public void ShowTooltip(UIGeneralStoreItem item)
    {
        PlayerProfile.CampaignData campaign = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign;
        AbilityData data = item.AbilityDataRef;

        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.GetComponent<TextMeshProUGUI>().text = data.DisplayName;

        // With a cost of 120 and a purse of 300, this reads the description, then "Price: 120
        // dinari" in orange and "Dinari: 300".
        string text = data.BasicDescription + "\n\nPrice: " + ColorCodeOrange(data.UnlockCost + " dinari") + "\nDinari: " + campaign.Dinari;
        // Charges show only when this item is the one the gladiator carries.
        if (campaign.MyGladiator.GeneralStoreItem == data.UniqueAssetId)
        {
            text += "\nCharges: " + ColorCodeOrange(campaign.MyGladiator.GeneralStoreItemCharges + "/4");
        }
        TooltipText.GetComponent<TextMeshProUGUI>().text = text;

        string warning = string.Empty;
        // A locked item gets only the unlock warning, even when it is also too dear; the match
        // id's name is split into words.
        if (!campaign.IsMatchCompleted(item.UnlocksAfterMatch))
        {
            warning = "Unlocks after " + Helper.AddSpaceAfterCapitalLetter(item.UnlocksAfterMatch.ToString());
        }
        else if (campaign.Dinari < data.UnlockCost)
        {
            warning = "Not enough dinari";
        }
        // An empty warning hides its object.
        TooltipWarningText.SetActive(warning != string.Empty);
        TooltipWarningText.GetComponent<TextMeshProUGUI>().text = warning;
    }
}
