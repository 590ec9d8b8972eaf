using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIHeroArmorSlot : MonoBehaviour
{
    /// <summary>
    /// what armor does this slot represent
    /// </summary>
    public HeroGladiatorWeaponArmorSkin Skin;

    /// <summary>
    /// this should always be only 1 child
    /// </summary>
    public RawImage IconRef;

    public GameObject LockedIcon;

    Material MyGrayscaleMaterial;

    public UIHeroArmorSlot RequiresItemUnlocked;
        //sometimes we need to require an item to be unlocked before model can appear, like boots come before leggings or something

    public bool IsUnlockedToPurchase()
    {
        // A slot with no prerequisite is always open. Otherwise the earlier slot's item must have
        // been bought.
        if(RequiresItemUnlocked == null || PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(RequiresItemUnlocked.Skin.UniqueAssetId))
        {
            return true;
        }

        return false;
    }

    public void EnableGrayscale()
    {
        if (MyGrayscaleMaterial == null)
        {
            // Created once and cached, then shared by every later call on this slot.
            MyGrayscaleMaterial = new Material(Resources.Load<Shader>("GrayscaleShader"));
            MyGrayscaleMaterial.color = new Color(1, 1, 1, 0.8f);
        }

        IconRef.GetComponent<RawImage>().material = MyGrayscaleMaterial;
        // The texture is copied into the material on every call, so a changed icon gets picked up
        // the next time grayscale is enabled.
        MyGrayscaleMaterial.mainTexture = IconRef.GetComponent<RawImage>().texture;

        // The shadow is turned off while grayscale is on and back on when it is removed, so the
        // two methods must be used as a pair.
        if (IconRef.GetComponent<Shadow>() != null)
        {
            IconRef.GetComponent<Shadow>().enabled = false;
        }
    }

    public void DisableGrayscale()
    {
        IconRef.GetComponent<RawImage>().material = null;

        if (IconRef.GetComponent<Shadow>() != null)
        {
            IconRef.GetComponent<Shadow>().enabled = true;
        }
    }

    private void Awake()
    {

    }

    void OnEnable()
    {
        // This is only checked on enable, so a purchase made while the slot is visible does not
        // unlock it until the slot is enabled again.
        if (IsUnlockedToPurchase())
        {
            IconRef.gameObject.SetActive(true);
            LockedIcon.SetActive(false);
        }
        else
        {
            IconRef.gameObject.SetActive(false);
            LockedIcon.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
