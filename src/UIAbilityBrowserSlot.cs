using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One ability of the combat trainer's list: locked until the gladiator reaches the ability's
/// level, learned and upgraded for one skill point a level, unlearned a level at a time.
/// </summary>
public class UIAbilityBrowserSlot : MonoBehaviour
{
    public enum SlotTypeId
    {
        Combat
    }

    [System.NonSerialized]
    public SlotTypeId SlotType;
    [System.NonSerialized]
    public AbilityData AbilityRef;

    public RawImage IconRef;
    public GameObject EmptySlotIcon;
    public GameObject DinariTextUI;
    public GameObject LockedIcon;
    public TextMeshProUGUI LevelText;

    Material MyGrayscaleMaterial;

    public bool IsUnlocked()
    {
        return SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level >= AbilityRef.MinimumLevelRequiredToUnlock;
    }

    /// <summary>
    /// Each level costs one skill point.
    /// </summary>
    public bool CanAfford(int skillPoints)
    {
        return skillPoints >= 1;
    }

    public void SetStateForSlot()
    {
        LockedIcon.SetActive(!IsUnlocked());
    }

    public void SetLevel()
    {
        LevelText.text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetAbilityLevel(AbilityRef.UniqueAssetId) + "/" + AbilityRef.MaxLevelToUpgrade;
    }

    /// <summary>
    /// Learns the ability or upgrades it a level when it is unlocked, its required abilities are
    /// learned, it is below its top level and a skill point is left; else the error sound plays.
    /// </summary>
    public void OnActivate()
    {
        PlayerProfile.CampaignData campaign = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign;
        if (IsUnlocked() && CombatTrainingBuilding.Instance.CanUpgradeSlot(this)
            && campaign.GetAbilityLevel(AbilityRef.UniqueAssetId) < AbilityRef.MaxLevelToUpgrade
            && CanAfford(campaign.GetSkillPointsAvailable()))
        {
            campaign.UpgradedSkills.Add(AbilityRef.UniqueAssetId);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
        }
        Refresh();
    }

    /// <summary>
    /// Takes back the last level learned and its skill point.
    /// </summary>
    public void Unlearn()
    {
        int index = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.UpgradedSkills.LastIndexOf(AbilityRef.UniqueAssetId);
        if (index >= 0)
        {
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.UpgradedSkills.RemoveAt(index);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
        }
        Refresh();
    }

    void Refresh()
    {
        CombatTrainingBuilding.Instance.UpdateBrowserStatus();
        CombatTrainingBuilding.Instance.ShowTooltip(this);
    }

    public void EnableGrayscale()
    {
        if (MyGrayscaleMaterial == null)
        {
            MyGrayscaleMaterial = new Material(Resources.Load<Shader>("GrayscaleShader"));
            MyGrayscaleMaterial.color = new Color(1, 1, 1, 0.8f);
        }

        IconRef.material = MyGrayscaleMaterial;
        MyGrayscaleMaterial.mainTexture = IconRef.texture;

        if (IconRef.GetComponent<Shadow>() != null)
        {
            IconRef.GetComponent<Shadow>().enabled = false;
        }
    }

    public void DisableGrayscale()
    {
        IconRef.material = null;

        if (IconRef.GetComponent<Shadow>() != null)
        {
            IconRef.GetComponent<Shadow>().enabled = true;
        }
    }
}
