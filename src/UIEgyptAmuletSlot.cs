using UnityEngine;

/// <summary>
/// One amulet of the amulet store; its level grows with the campaign's stars past MinimumStars,
/// one level per StarsRequiredPerLevel, up to MaxLevels. Scripts on the same object add their
/// lines to its tooltip.
/// </summary>
public class UIEgyptAmuletSlot : MonoBehaviour
{
    public ArtifactAmuletOfEgyptId Id;
    public string DisplayName;
    public string DisplayDescription;
    public int MinimumStars = 15;
    public int StarsRequiredPerLevel = 10;
    public int MaxLevels = 5;

    /// <summary>
    /// Wears this amulet instead of the one worn before, and shows it as active.
    /// </summary>
    public void OnActivate()
    {
        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing = Id;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
        AmuletStoreBuilding.Instance.ShowTooltip(this);
    }
}
