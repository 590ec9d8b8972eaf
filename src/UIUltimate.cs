/*
 * Drives the crowd-favor HUD: whether it is shown, which god-statue icon marks the ultimate, the
 * bar's fill and color, and a face that changes with favor. Start hides the root and skips setup
 * when the crowd is unavailable. Update repeats that check each frame, toggles the ultimate icon,
 * and turns itself off once the ultimate has been used and its timer is gone. Its values come from
 * the PlayerProfile, InputManager and ArenaCrowndManager singletons.
 */
using AlsaRa.Server;
using UnityEngine;
using UnityEngine.UI;

public class UIUltimate : SingletonMonoBehaviour<UIUltimate>
{
    public GameObject Icon;
    public GameObject InnerBar;
    public GameObject OutBar;

    public GameObject Root;

    public GameObject ChargesText;


    public Texture2D[] HappyFaces;
    public GameObject HappyFaceObject;


    public Color CrowdBarDefaultColor;
    public Color CrowdBarUltimateACtiveColor;

    public GameObject IsUltimateAvailableIcon;
    
    public Texture2D[] IconPerGodStatue;

    void Start()
    {
        if (IsCrowdAvailable())
        {
            Root.SetActive(true);
        }
        else
        {
            Root.SetActive(false);
            return;
        }

        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
        {
            // Icon 0 is the default; two specific ultimate asset ids switch it to icon 1 or 2.
            IsUltimateAvailableIcon.GetComponent<RawImage>().texture = IconPerGodStatue[0];
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.UltimateAbility == new AssetId(131866286411001163L))
            {
                IsUltimateAvailableIcon.GetComponent<RawImage>().texture = IconPerGodStatue[1];

            }
            else if(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.UltimateAbility == new AssetId(132070961801011540L))
            {
                IsUltimateAvailableIcon.GetComponent<RawImage>().texture = IconPerGodStatue[2];
            
            }
        }
    }

    /// <summary>
    /// With no active campaign this returns true; otherwise it is false when the crowd is locked or
    /// the match's first wave is a boss wave.
    /// </summary>
    public bool IsCrowdAvailable()
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsCrowdUnlocked() == false)
            {
                return false;
            }

            if(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[0].IsBossWave)
            {
                return false;
            }
        }

        return true;
    }


    void Update()
    {
        if (IsCrowdAvailable() == false)
        {
            return;
        }
        if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter != null)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                // The ultimate icon shows only while the character has not used its ultimate and
                // the gladiator has one set, meaning it is not AssetId.Nill.
                if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>()
                        .UsedUltimate || SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.UltimateAbility == AssetId.Nill)
                {
                    IsUltimateAvailableIcon.SetActive(false);
                }
                else
                {
                    IsUltimateAvailableIcon.SetActive(true);
                }

           
                // Once the ultimate is used and no ultimate timer is running, the HUD disables
                // itself and hides, so Update stops running.
                if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>()
                        .UsedUltimate && SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer == null)
                { 
                    this.enabled = false;
                    Root.SetActive(false);
                }
            }
            else
            {
                IsUltimateAvailableIcon.SetActive(false);
            }
        }
        

        Color color = InnerBar.GetComponent<Image>().color;

        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer != null)
        {
            color = CrowdBarUltimateACtiveColor;
        }
        else
        {
            color = CrowdBarDefaultColor;
        }

        // Keeps the image's current alpha so only the hue switches between the default and
        // ultimate-active colors.
        color.a = InnerBar.GetComponent<Image>().color.a;
        InnerBar.GetComponent<Image>().color = color;

        InnerBar.GetComponent<Image>().fillAmount =
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavorUpdater / ArenaCrowndManager.MaxCrowndFavor;

        // Faces step up with favor: above 30 gives face 1, above 70 gives face 2, and at or beyond
        // MaxCrowndFavor gives face 3. For example, a favor of 50 shows face 1.
        HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[0];

        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor > 30f)
        {
            HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[1];
        }

        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor > 70f)
        {
            HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[2];
        }

        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor >= ArenaCrowndManager.MaxCrowndFavor)
        {
            HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[3];
        }
    }
}
