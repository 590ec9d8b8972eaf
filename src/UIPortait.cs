using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

/// <summary>
/// This handles updating the ui for our character image
/// </summary>
public class UIPortait : SingletonMonoBehaviour<UIPortait>
{
    /// <summary>
    /// experience bar
    /// </summary>
    public GameObject ExperienceBar;

    /// <summary>
    /// current level
    /// </summary>
    public GameObject CurrentLevelText;

    /// <summary>
    /// icon of character
    /// </summary>
    public GameObject Icon;
    public float HealthMultiplierForBar = 1;        //these is used to make the bars longer if health is > than 50, etc
    public float EnergyMultiplierForBar = 1;     
    public GameObject EnergyBarsRoot;               //this is used to modify how many energy slots to fill / deplete if multiplier energy

    //health bar official
    public GameObject InnerBar;
    public GameObject OutBar;
    public GameObject LastHitDamageBar;

    /// <summary>
    /// used to output hp to text
    /// </summary>
    public GameObject HealthInText;

    /// <summary>
    /// used to track when the health bar should grow when it gets filled, this allows us to only update the bar 1 time when change actually happens
    /// </summary>
    private float? LastHealthSet;

    /// <summary>
    /// the color it becomes when energy is full and user can take another action
    /// </summary>
    public Color EnergyFullColor;

    /// <summary>
    /// the normal color of the energy bar
    /// </summary>
    public Color EnergyNormalColor;

    //energy bar stuff
    public GameObject EnergyInnerBar;
    public GameObject EnergyOutterBar;

    private float HitDamageBarSpeed
    {
        get
        {
            // Width drained from the trailing damage bar per second, 20% of the outer health bar's
            // width, so a 300 wide bar gives 60. Nothing in this class reads it.
            return OutBar.GetComponent<RectTransform>().sizeDelta.x * 0.20f; //for every 1 second then 20% divided in a seconds will be how much the damage removed per frame
        }
    }

    /// <summary>
    /// the base width of health bar, so the width is calculated by base amount + health * 2, 
    /// </summary>
    public float HealthBaseForBar = 0;
    /// <summary>
    /// the base width that energy begins at
    /// </summary>
    public float EnergyBaseForBar = 0;

    //use these variable to stress test the health and energy bar, it will set the active characters health though, but will allow us to test the UI
    public float SimulateHealth;
    public float SimulateEnergy;


    /// <summary>
    /// Handles setting the lvl of the unit for UI
    /// </summary>
    public void SetLevel(int level)
    {
        CurrentLevelText.GetComponent<Text>().text = level.ToString();
        CurrentLevelText.transform.GetChild(0).GetComponent<Text>().text = level.ToString(); //switch for drop shadow
    }


    private void Start()
    {
        StartCoroutine(DoFirstUpdate());
    }

    //call from where we want
    public void UpdateUI()
    {
        // Each call starts another coroutine. Several may wait at once for the active character,
        // and each then applies the same store setup.
        StartCoroutine(DoFirstUpdate());
    }


    public GameObject GeneralStoreItems;
    public GameObject[] GeneralStoreIcons;              //all icons present in the shadowed container, will update both sides of container
    public Sprite[] GeneralStoreSpritePerPrefab;        //all sprites to load if item is avaiable in lvl
    public GameObject[] GeneralStorePerPrefab;          //all event based prefabs, a loot bag will be pushed to force when press button 

    private IEnumerator DoFirstUpdate()
    {
        //wait until our active character exists
        while (InputManager.Instance.MyActiveCharacter == null)
            yield return null;

        var gladiatorData = InputManager.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>();
        SetLevel(gladiatorData.MyActiveGladiatorData.Level);

        //set general store active for training level 
        if(gladiatorData.MyActiveGladiatorData.GeneralStoreItem != AssetId.Nill && gladiatorData.MyActiveGladiatorData.GeneralStoreItemCharges > 0)
        {
            GeneralStoreItems.SetActive(true);
        }
        else
            GeneralStoreItems.SetActive(false);

        //go through the type of general store item we have and find it in our list of prefabs, then load that icon into the respective slot, 2 slots ea side, always just 1
        for (int x = 0; x < GeneralStorePerPrefab.Length; x++)
        {
            // Every prefab must carry AbilityData. This array and GeneralStoreSpritePerPrefab are
            // matched by index, so both must stay the same length and order.
            if (gladiatorData.MyActiveGladiatorData.GeneralStoreItem == GeneralStorePerPrefab[x].GetComponent<AbilityData>().UniqueAssetId)
            {
                //make sure to change all icons
                for (int i = 0; i < GeneralStoreIcons.Length; i++)
                {
                    GeneralStoreIcons[i].GetComponent<Image>().sprite = GeneralStoreSpritePerPrefab[x];
                }
                // Only the first match is used, since just one store item is held at a time.
                break;
            }
        }
    }
    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        if (InputManager.Instance.MyActiveCharacter != null)
        {
            CreatureAttributes ActiveCharacter = InputManager.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().Attributes;

            //set hp bar
            float MaxHealth = ActiveCharacter.MaxHealth;

            if (SimulateHealth != 0)
            {
                MaxHealth = SimulateHealth;
            }

            float MaxEnergy = ActiveCharacter.MaxEnergy;

            if (SimulateEnergy != 0)
            {
                MaxEnergy = SimulateEnergy;
            }


            // The bar's grandparent is resized rather than the outer bar itself, so the outer
            // bar's width must follow it through anchoring for the fill math below to use the new
            // length.
            var SizeDelta = OutBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta; //200 default

            // Example: base 100, max health 50 and multiplier 2 give a width of 200.
            SizeDelta.x = HealthBaseForBar + (MaxHealth * HealthMultiplierForBar);
            OutBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = SizeDelta;

            SizeDelta = EnergyOutterBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta; //200 default

            SizeDelta.x = EnergyBaseForBar + (MaxEnergy * EnergyMultiplierForBar);
            EnergyOutterBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = SizeDelta;

            // Uses the real max health, not the simulated one, so simulation only changes the bar
            // length and never the fill ratio.
            SetFillPercentage(ActiveCharacter.Health / ActiveCharacter.MaxHealth, InnerBar, OutBar);

            // LastHealthSet is null until the first frame, so no damage bar shows when the
            // character first appears. Healing never triggers it.
            if (LastHealthSet != null && ActiveCharacter.Health < LastHealthSet)
            {
                //the hp bar decreased in the last turn, lets do our theatrics !!
                //setting hit damage bar
                ShowHitBarDamage(LastHealthSet.Value - ActiveCharacter.Health);
            }

            // Must be stored after the comparison above, otherwise the drop would always read as
            // zero.
            LastHealthSet = ActiveCharacter.Health;
            HealthInText.GetComponent<Text>().text = ((int)ActiveCharacter.Health).ToString() + " / " + ((int)ActiveCharacter.MaxHealth).ToString();

            //health trailing bar
            if(LastHitDamageBar.activeInHierarchy)
            {
                Vector2 Size = LastHitDamageBar.GetComponent<RectTransform>().sizeDelta;

                // Shrinks by a fixed 300 units per second whatever the bar width, so a 600 wide
                // bar drains in two seconds.
                Size.x -= Time.deltaTime * 300; // 300 is 1 second of health bar from 1 (100%) to 0 (0%) 

                // Clamped at zero and hidden, so a later hit starts from a fresh size set in
                // ShowHitBarDamage.
                if(Size.x <= 0)
                {
                    Size.x = 0;
                    LastHitDamageBar.SetActive(false);
                }

                LastHitDamageBar.GetComponent<RectTransform>().sizeDelta = Size;
            }

            //set energy bars
            UpdateEnergyBar();

            var activeCreature = InputManager.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>();

            //ammo test
            if (LastChargesUpdated != activeCreature.MyActiveGladiatorData.GeneralStoreItemCharges)
            {
                LastChargesUpdated = activeCreature.MyActiveGladiatorData.GeneralStoreItemCharges;
                AmmoText.text = LastChargesUpdated.ToString();
            }
        }
    }

    /// <summary>
    /// updates energies main function
    /// </summary>
    private void UpdateEnergyBar()
    {
        var ActiveCharacter = InputManager.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().Attributes;

        bool isExhausted = ActiveCharacter.IsExhausted;

        // Energy is drawn as a single bar with a 0 to 1 fill, like health.
        SetFillPercentage(ActiveCharacter.Energy / ActiveCharacter.MaxEnergy, EnergyInnerBar, EnergyOutterBar);
    }

    private void HelperFullEnergySlot(int index, float amount)
    {
        RectTransform rectTransform = EnergyBarsRoot.transform.GetChild(index).GetComponent<RectTransform>();

        var CurrentRect = rectTransform.GetChild(0).GetComponent<RectTransform>();

        // Fills the first child of the given energy slot to the fraction of the slot width, so 0.5
        // on a 40 wide slot gives 20.
        CurrentRect.sizeDelta = new Vector2(rectTransform.sizeDelta.x * amount, CurrentRect.sizeDelta.y);
    }
    public void ShowHitBarDamage(float damage)
    {
        LastHitDamageBar.SetActive(true);
        //the hp bar decreased in the last turn, lets do our theatrics !!
        //setting hit damage bar
        CreatureAttributes ActiveCharacter = InputManager.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().Attributes;

        // Example: 50 damage on 200 max health covers a quarter of the bar. The result is clamped
        // below so overkill never overflows the bar.
        var percentage = damage / ActiveCharacter.MaxHealth; //using the barSize (which represents the creatures max health) to calculate how much of the bar it covers, if theres 200 and lost would should be half the bar as well
        Vector2 damageBarSize = LastHitDamageBar.GetComponent<RectTransform>().sizeDelta;
        Vector2 damageBarPosition = LastHitDamageBar.GetComponent<RectTransform>().anchoredPosition;
        Vector2 OutBarSize = OutBar.GetComponent<RectTransform>().rect.size;

        percentage = Mathf.Clamp(percentage, 0.0f, 1.0f);

        damageBarSize.x = percentage * OutBarSize.x;
        // Places the trailing bar where the current health fill ends, so it sits over the part
        // just lost. This relies on InnerBar being resized by SetFillPercentage before this runs.
        damageBarPosition.x = InnerBar.GetComponent<RectTransform>().sizeDelta.x;
        LastHitDamageBar.GetComponent<RectTransform>().sizeDelta = damageBarSize;
        LastHitDamageBar.GetComponent<RectTransform>().anchoredPosition = damageBarPosition;
    }

        /// <summary>
        /// Set outbar to 0 - 1 percentage
        /// </summary>
        /// <param name="amount"></param>
        public static void SetFillPercentage(float amount, GameObject innerBar, GameObject outBar)
        {
            // Clamping keeps overheal or negative health within the outer bar.
            amount = Mathf.Clamp(amount, 0.0f, 1.0f);

            Vector2 innerBarSize = innerBar.GetComponent<RectTransform>().sizeDelta;
            RectTransform outBarRect = outBar.GetComponent<RectTransform>();

            // Uses the outer bar's laid out rect width, so it follows any resize once layout has
            // run.
            innerBarSize.x = outBarRect.rect.width * amount;
            innerBar.GetComponent<RectTransform>().sizeDelta = innerBarSize;
        }

        //ammo text !
        public Text AmmoText;

    private int LastChargesUpdated;

}
