using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// this subscribes to events to unlcok an item on the training level
/// </summary>
public class UIGeneralStoreItem: MonoBehaviour
{
    /// <summary>
    /// use this to fetch cost. drag the item below on the code
    /// </summary>
    public AbilityData AbilityDataRef;

    public GameObject LockedIcon;
    public GameObject DefaultIcon;

    public PlayerProfile.MatchId UnlocksAfterMatch;

    /// <summary>
    /// disabled or enabled
    /// </summary>
    private void OnEnable()
    {
        // This check runs on every enable, so the lock icon refreshes each time the store opens
        // after a match is won.
        if(PlayerProfile.Instance.ActiveCampaign.IsMatchCompleted(UnlocksAfterMatch) == false)
        {
            LockedIcon.SetActive(true);
            DefaultIcon.SetActive(false);
        }
        else
        {
            LockedIcon.SetActive(false);
            DefaultIcon.SetActive(true);
        }
    }

    /// <summary>
    /// on this items general store button clicked
    /// </summary>
    public void OnActivate()
    {
        //check if were unlocked
        if (PlayerProfile.Instance.ActiveCampaign.IsMatchCompleted(UnlocksAfterMatch) == false)
        {
            AudioManager.Instance.PlaySfx(SoundFxId.UIError);
            return;
        }


        // With too little dinari nothing happens, and no error sound is played, but the tooltip
        // still updates.
        if (PlayerProfile.Instance.ActiveCampaign.Dinari >= AbilityDataRef.UnlockCost)
        {
            //if already has the item checked with 4 charges, do nothing
            if(PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem == AbilityDataRef.UniqueAssetId && PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges == 4)
            {
            }
            else //add 4 charges to the item
            {
                // Buying a different item replaces the current one and resets it to 4 charges.
                // Topping up the same item is only allowed below 4.
                if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges < 4 || PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem != AbilityDataRef.UniqueAssetId)
                {
                    PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges = 4;
                    // The cost is always the full price, even when only a few charges are being
                    // restored.
                    PlayerProfile.Instance.ActiveCampaign.Dinari -= AbilityDataRef.UnlockCost;
                    //we now apply the item we just bought !
                    PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem = AbilityDataRef.UniqueAssetId;
                    //success purchase
                    AudioManager.Instance.PlaySfx(GeneralStoreBuilding.Instance.AcceptPurchaseSfx);
                }    
                else //play error
                {
                    AudioManager.Instance.PlaySfx(SoundFxId.UIError);
                }
            }
        }

        //update the tooltip in the pause menu or wherever at
        GeneralStoreBuilding.Instance.ShowTooltip(this);
    }
}
