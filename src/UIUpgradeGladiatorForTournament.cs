/*
 * Runs the tournament upgrade screen shown between gladiator waves. Show grants skill points and
 * calls FillData, which builds the menu rows from the primary hero class in the tournament
 * trigger. ShowRoutine then waits for the fade, animates the gladiators and opens the panel.
 * ScrollUp and ScrollDown move a selector through GetMenuObjects and slide a six-row window,
 * ActionOnSelection spends a point on the selected row and refills the view, and the tooltip
 * always describes the selected row. Close refreshes the characters, starts the next wave
 * countdown and brings back the game UI. These steps share GetMenuObjects, PointsToSpend and the
 * scroll window indices.
 */
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeGladiatorForTournament : SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>
{
    public GameObject RootUI;
    public GameObject GameUI;

    /// <summary>
    /// Only element 0 of each of these row arrays is read here. The last child of each row holds
    /// its upgrade dots, as SetUpgradeDots expects.
    /// </summary>
    public GameObject[] WeaponUIPerPlayer;
    public GameObject[] ArmorUIPerPlayer;
    public GameObject[] ShieldUIPerPlayer;
    public GameObject[] ThrowingAxeUIPerPlayer;

    public GameObject Selector;

    public GameObject MenuObjectsRoot;
    /// <summary>
    /// Rebuilt on every FillData call. Selector navigation, tooltips and upgrades all identify the
    /// chosen row by comparing the selected button against these entries.
    /// </summary>
    public GameObject[] GetMenuObjects;
    /// <summary>
    /// Only element 0 is used. Its height is sized to fit every menu row, and its anchored y is
    /// moved to scroll.
    /// </summary>
    public GameObject[] ScrollContent;

    public GameObject TooltipRoot;
    public GameObject TooltipTitle;
    public GameObject TooltipText;
    public GameObject ContentGridItems;

    public GameObject HelperText;
    /// <summary>
    /// Each hotkey here fills one positional placeholder of UISteamPlatform_HelperPageMessage, in
    /// array order.
    /// </summary>
    public HotkeyId[] UISteamPlatofrm_HotkeyParams;
    public string UISteamPlatform_HelperPageMessage;



    public GameObject ScrollViewRoot;

    /// <summary>
    /// Each entry holds the first visible row index of the scroll window, and ViewScrollToIndex
    /// holds the end just past it. Only entry 0 is used.
    /// </summary>
    int[] ViewScrollFromIndex = new int[2];
    int[] ViewScrollToIndex = new int[2];
    /// <summary>
    /// Number of rows the window spans. ScrollDown starts shifting once the selection passes index
    /// viewItemsPerPage - 2.
    /// </summary>
    int viewItemsPerPage = 6;


    public GameObject[] PointsRemaining;
    /// <summary>
    /// Show adds to these counts and nothing here resets them, so unspent points carry over to the
    /// next show. Only entry 0 is spent.
    /// </summary>
    int[] PointsToSpend = new int[2];
    public GameObject[] ClassText;


    /// <summary>
    /// Height of one menu row. It scales both the content height and the scroll offset.
    /// </summary>
    public float ScrollItemHeight;

    public Texture2D PantherSprite;
    public Texture2D TigerSprite;
    public Texture2D LionSprite;

    /// <summary>
    /// Maps the pet ids "Pet1", "Pet2" and "Pet3" to the lion, tiger and panther textures in that
    /// order. Any other id returns null, which leaves the pet row's RawImage without a texture.
    /// </summary>
    public Texture2D GetPetTexture(string petId) {
        if (petId == "Pet1") {
            return LionSprite;
        } else if (petId == "Pet2") {
            return TigerSprite;
        } else if (petId == "Pet3") {
            return PantherSprite;
        } else
            return null;
    }


    /// <summary>
    /// True from the start of Show until ShowRoutine has activated RootUI.
    /// </summary>
    bool IsShowingMenu = false;

    /// <summary>
    /// Builds the helper text once, resolving each configured hotkey to what the current input
    /// device shows.
    /// </summary>
    void Start()
    {
        if (HelperText != null)
        {
            if (UISteamPlatofrm_HotkeyParams.Length > 0)
            {
                string[] HotkeyParams = new string[UISteamPlatofrm_HotkeyParams.Length];
                for (int i = 0; i < HotkeyParams.Length; i++)
                {
                    // Keyboard key text is the default, and the gamepad branch below overwrites
                    // it.
                    HotkeyParams[i] = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(UISteamPlatofrm_HotkeyParams[i]);

                    // With a gamepad connected, each hotkey becomes a TextMeshPro sprite tag for
                    // the mapped gamepad button. On keyboard, SecondaryActionButton is shown as
                    // the Menu key instead.
                    if (GenericGamepadInput.IsGamePadConnectedOnPC()) {
                        HotkeyParams[i] = ("<sprite=" + VillageBuilding.GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.ConvertHotkeyToGamepadButton(UISteamPlatofrm_HotkeyParams[i])) + ">");
                    } else if (UISteamPlatofrm_HotkeyParams[i] == HotkeyId.SecondaryActionButton)
                        HotkeyParams[i] = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.Menu);
                }
                // Coloring runs after every entry is resolved, so key text and sprite tags get the
                // same color markup.
                for (int i = 0; i < HotkeyParams.Length; i++) {
                    HotkeyParams[i] = VillageBuilding.ColorCodeRedish(HotkeyParams[i]);
                }
                // string.Format fills the placeholders by position. A message with more
                // placeholders than there are hotkeys throws a FormatException here.
                HelperText.GetComponent<TextMeshProUGUI>().text = string.Format(UISteamPlatform_HelperPageMessage, HotkeyParams);
            }
            else {
                // With no hotkeys configured, the message is shown as it is and any braces stay
                // literal.
                HelperText.GetComponent<TextMeshProUGUI>().text = UISteamPlatform_HelperPageMessage;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool IsVisible()
    {
        // Uses activeSelf, so the check reflects RootUI's own flag and not whether its parents are
        // active.
        return RootUI.activeSelf;
    }

    public bool IsWaitingToBecomeVisible()
    {
        return IsShowingMenu;
    }

    /// <summary>
    /// Hides every dot, shows the first maxLevel dots with their fill child off, then turns the
    /// fill on for the first level dots. For example, maxLevel 4 and level 2 gives four visible
    /// dots with two filled. The dot row needs at least maxLevel children and level must not exceed
    /// maxLevel, or GetChild throws.
    /// </summary>
    void SetUpgradeDots(GameObject dotsRoot, int level, int maxLevel) {
        // The dot row is always the last child of the given row.
        GameObject dotRow = dotsRoot.transform.GetChild(dotsRoot.transform.childCount - 1).gameObject;
        for (int i = 0; i < dotRow.transform.childCount; i++)
            dotRow.transform.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < maxLevel; i++) {
            dotRow.transform.GetChild(i).gameObject.SetActive(true);
            dotRow.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
        }

        for (int i = 0; i < level; i++) {
            dotRow.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows the primary hero class's equipment, pets and skills as rows with level dots, rebuilds
    /// GetMenuObjects in that order, sizes the scroll content and updates the points and class
    /// labels.
    /// </summary>
    private void FillData()
    {
        TournamentManagerTrigger tournament = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>();
        if (tournament != null)
        {
            List<GameObject> MenuOptions = new List<GameObject>();

            TournamentManagerTrigger.GladiatorClassUpgradeSystemData gladiatorClass = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId];
            List<AssetId> AvailableSkills = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].AvailableSkills;
            List<int> SkillLevels = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].SkillLevel;

            // Armor, Weapon and Shield are zero-based indices into their lists, so +1 gives the
            // filled dot count. Index 0 in a three-item list shows one of three dots filled.
            SetUpgradeDots(ArmorUIPerPlayer[0], tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].Armor + 1, tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].ArmorList.Count);
            SetUpgradeDots(WeaponUIPerPlayer[0], tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].Weapon + 1, tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].WeaponList.Count);
            SetUpgradeDots(ShieldUIPerPlayer[0], tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].Shield + 1, tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].ShieldList.Count);
            // The store item row always has three dots, and its level is zero-based like the
            // equipment levels.
            SetUpgradeDots(ThrowingAxeUIPerPlayer[0], tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].StoreItemLevel + 1, 3);

            MenuOptions.Add(WeaponUIPerPlayer[0]);
            MenuOptions.Add(ArmorUIPerPlayer[0]);
            MenuOptions.Add(ShieldUIPerPlayer[0]);
            MenuOptions.Add(ThrowingAxeUIPerPlayer[0]);

            // Grid children 0 to 3 are the fixed equipment rows. Pets and skills reuse children
            // from 4 onward, and hiding them all first keeps rows from an earlier fill out of
            // view.
            int childToStartFrom = 4;
            Transform rootChild = ContentGridItems.transform;
            for (int i = childToStartFrom; i < rootChild.childCount; i++)
                rootChild.GetChild(i).gameObject.SetActive(false);

            // A class with at most one shield gets the shield row hidden.
            if (gladiatorClass.ShieldList.Count <= 1)
                rootChild.GetChild(2).gameObject.SetActive(false);

            // Each pet takes the next free grid child and advances childToStartFrom, so skills
            // come after the pets. With Pet1 set and Pet2 empty, the first skill goes to child 5.
            if (!string.IsNullOrEmpty(gladiatorClass.Pet1)) {
                rootChild.GetChild(childToStartFrom).gameObject.SetActive(true);
                rootChild.GetChild(childToStartFrom).GetChild(2).GetComponent<RawImage>().texture = GetPetTexture(gladiatorClass.Pet1);
                rootChild.GetChild(childToStartFrom).GetChild(3).GetComponent<Text>().text = gladiatorClass.GetPetDisplayName(gladiatorClass.Pet1);
                // Pet rows have four dots, and Pet1Level is used without +1, so level 0 shows no
                // filled dots.
                SetUpgradeDots(rootChild.GetChild(childToStartFrom).gameObject, gladiatorClass.Pet1Level, 4);
                MenuOptions.Add(rootChild.GetChild(childToStartFrom).gameObject);
                childToStartFrom++;
            }

            if (!string.IsNullOrEmpty(gladiatorClass.Pet2)) {
                rootChild.GetChild(childToStartFrom).gameObject.SetActive(true);
                rootChild.GetChild(childToStartFrom).GetChild(2).GetComponent<RawImage>().texture = GetPetTexture(gladiatorClass.Pet2);
                rootChild.GetChild(childToStartFrom).GetChild(3).GetComponent<Text>().text = gladiatorClass.GetPetDisplayName(gladiatorClass.Pet2);
                SetUpgradeDots(rootChild.GetChild(childToStartFrom).gameObject, gladiatorClass.Pet2Level, 4);
                MenuOptions.Add(rootChild.GetChild(childToStartFrom).gameObject);
                childToStartFrom++;
            }

            // The grid must have at least childToStartFrom plus the skill count children.
            // SkillLevels is read at the same index as AvailableSkills.
            for (int i = 0; i < AvailableSkills.Count; i++)
            {
                AbilityData data = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(AvailableSkills[i]).LoadComponentFromGameObject<AbilityData>();
                rootChild.GetChild(i + childToStartFrom).gameObject.SetActive(true);
                rootChild.GetChild(i + childToStartFrom).GetChild(2).GetComponent<RawImage>().texture = data.Icon;
                rootChild.GetChild(i + childToStartFrom).GetChild(3).GetComponent<Text>().text = data.DisplayName;

                // Skill levels are zero-based like the equipment levels, so level 0 fills one dot.
                SetUpgradeDots(rootChild.GetChild(i + childToStartFrom).gameObject, SkillLevels[i] + 1, data.MaxLevelToUpgrade);
                MenuOptions.Add(rootChild.GetChild(i + childToStartFrom).gameObject);


            }


            // The menu order is weapon, armour, shield, throwable, then pets, then skills. Other
            // methods find the first pet at index 4 and the second after it.
            GetMenuObjects = MenuOptions.ToArray();

            // Content height is one row height per menu entry. For example, ten rows at 80 units
            // each gives 800.
            var sizeDelta = ScrollContent[0].GetComponent<RectTransform>().sizeDelta;
            sizeDelta.y = ScrollItemHeight * GetMenuObjects.Length;
            ScrollContent[0].GetComponent<RectTransform>().sizeDelta = sizeDelta;
        }

        // This runs even without a tournament trigger. PointsRemaining must not have more entries
        // than PointsToSpend, which has two.
        for (int i = 0; i < PointsRemaining.Length; i++)
        {
            PointsRemaining[i].GetComponent<Text>().text = "技 能 点 ： " + PointsToSpend[i].ToString();
        }

        // With no tournament trigger the class name is left as it was.
        if (tournament != null)
        {
            ClassText[0].GetComponent<Text>().text = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].DisplayName;
        }
    }

    /// <summary>
    /// The order matters: the fade starts, points are granted, FillData runs so GetMenuObjects is
    /// ready for ShowRoutine, and the panel opens only after the fade ends.
    /// </summary>
    public void Show()
    {
        IsShowingMenu = true;
        SingletonMonoBehaviour<UIGame>.Instance.HideAllGameUIAndFade();


        GladiatorWaveManagerTrigger wave = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
        // Each player entry gains one point per show, and two on waves 5 and 9. For example, 0
        // points before wave 5's show becomes 2.
        for (int i = 0; i < PointsToSpend.Length; i++) {
            PointsToSpend[i]++;
            if(wave.Wave == 5 || wave.Wave == 9)
                PointsToSpend[i]++;
        }

        FillData();

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.VictorySfx);
        // Starts in list mode, with the tooltip hidden and the scroll view shown.
        ShowHideTooltip(false);

       StartCoroutine(ShowRoutine());
    }

    IEnumerator ShowRoutine()
    {
        // Waits for the fade started by HideAllGameUIAndFade before the zoom and the animations
        // begin.
        while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
        {
            yield return null;
        }
        SingletonMonoBehaviour<WorldCameraZoomEffect>.Instance.ZoomIn();

        TournamentManagerTrigger tournament = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>();
        if (tournament != null) {
            // Empty gladiator slots are skipped. Every other gladiator is stopped, plays its skill
            // animation and gains one level on each show.
            for (int i = 0; i < tournament.Gladiators.Length; i++) {
                if (tournament.Gladiators[i] == null)
                    continue;
                tournament.Gladiators[i].GetComponent<Creature>().Stop();
                tournament.Gladiators[i].GetComponent<CreatureAnimationClientObject>().PlayAnimation("skill", false, 0.8f);
                tournament.Gladiators[i].GetComponent<Creature>().MyActiveGladiatorData.Level++;

            }
        }
        // The delay lets the zoom and the animation start before the panel appears.
        yield return new WaitForSeconds(0.6f);
        // Entry 0 is always the weapon row, so selection starts there.
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(Selector, GetMenuObjects[0], MenuObjectsRoot);
        SingletonMonoBehaviour<WorldCameraManager>.Instance.EnableBlur(WorldCameraManager.BlurLayer.WorldBlur);


        RootUI.SetActive(true);

        // Resets the window to rows 0 up to viewItemsPerPage and scrolls the content back to the
        // top, whatever position the last visit left.
        ViewScrollFromIndex[0] = 0;
        ViewScrollToIndex[0] = viewItemsPerPage;

        var anch = ScrollContent[0].GetComponent<RectTransform>().anchoredPosition;
        anch.y = ScrollItemHeight * ViewScrollFromIndex[0];
        ScrollContent[0].GetComponent<RectTransform>().anchoredPosition = anch;

        UpdateTooltipFromSelection();





        // Cleared only once the panel is active, so IsWaitingToBecomeVisible stays true through
        // the whole delayed open.
        IsShowingMenu = false;

        yield return new WaitForSeconds(0.1f);
        GladiatorWaveManagerTrigger wave = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
        // From wave 3 on, removes the bodies of wave Wave - 3 in two calls one frame apart, first
        // with false and then with true. For example, at wave 5 this clears wave 2.
        if (wave.Wave > 2) {
            wave.RemoveDeadBodies(wave.Wave - 3, false);
            yield return null;
            wave.RemoveDeadBodies(wave.Wave - 3, true);
        }
        yield return null;
    }

    public void Close()
    {
        StartCoroutine(CloseRoutine());
    }

    /// <summary>
    /// Refreshes the characters, then a frame later zooms out and starts the next wave countdown.
    /// Blur is turned off and the game UI faded back in another frame after that, and RootUI is
    /// hidden last.
    /// </summary>
    IEnumerator CloseRoutine()
    {
        yield return null;
        TournamentManagerTrigger tournament = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>();
        if (tournament != null) {
            tournament.RefreshCharacters();
        }
        yield return null;

        SingletonMonoBehaviour<WorldCameraZoomEffect>.Instance.ZoomOut();

        SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>().BeginCountdownToNextWave();

        yield return null;
        SingletonMonoBehaviour<WorldCameraManager>.Instance.DisableBlur(WorldCameraManager.BlurLayer.WorldBlur);
        SingletonMonoBehaviour<UIGame>.Instance.ShowWithFade();
        RootUI.SetActive(false);
    }
    /// <summary>
    /// Moves the selector back one entry. The window shifts up one row whenever it is not already
    /// at the top, whichever row is selected. For example, a from index of 2 becomes 1 and the
    /// content y drops from two row heights to one.
    /// </summary>
    public void ScrollUp()
    {

        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.Selector, SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.GetMenuObjects, SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.MenuObjectsRoot, false, false, true);

        if (ViewScrollFromIndex[0] > 0) {
            ViewScrollFromIndex[0]--;
            ViewScrollToIndex[0]--;
        }

        var anch = ScrollContent[0].GetComponent<RectTransform>().anchoredPosition;
        anch.y = ScrollItemHeight * ViewScrollFromIndex[0];
        ScrollContent[0].GetComponent<RectTransform>().anchoredPosition = anch;

        UpdateTooltipFromSelection();
    }
    /// <summary>
    /// Moves the selector forward, then finds the index of the new selection. If it is past
    /// viewItemsPerPage - 2 and the window has not reached the last row, the window shifts down
    /// one. With ten rows and the window at 0 to 6, selecting index 5 moves it to 1 to 7. If the
    /// selection is not found, index stays 0 and nothing scrolls.
    /// </summary>
    public void ScrollDown()
    {
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.Selector, SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.GetMenuObjects, SingletonMonoBehaviour<UIUpgradeGladiatorForTournament>.Instance.MenuObjectsRoot, false, false, true);

        int index = 0;
        for (int i = 0; i < GetMenuObjects.Length; i++)
        {
            if (GetMenuObjects[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
            {
                index = i;
                break;
            }
        }

        if(index > viewItemsPerPage - 2)
        if (ViewScrollToIndex[0] < GetMenuObjects.Length) {
                ViewScrollFromIndex[0]++;
                ViewScrollToIndex[0]++;
        }

        var anch = ScrollContent[0].GetComponent<RectTransform>().anchoredPosition;
        anch.y = ScrollItemHeight * ViewScrollFromIndex[0];
        ScrollContent[0].GetComponent<RectTransform>().anchoredPosition = anch;

        UpdateTooltipFromSelection();
    }
    /// <summary>
    /// Spends one point on the selected row if it can still level up, then refreshes the view. An
    /// error sound plays when there are no points or the row is at its cap. With no tournament
    /// trigger nothing happens.
    /// </summary>
    public void ActionOnSelection()
    {
        // While the tooltip is open, the press only closes it.
        if (TooltipRoot.activeInHierarchy) {
            ShowHideTooltip(false);
            return;
        }
        TournamentManagerTrigger tournament = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>();
        if (tournament != null)
        {
            if (PointsToSpend[0] > 0) {
                TournamentManagerTrigger.GladiatorClassUpgradeSystemData gladiatorClass = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId];
                List<AssetId> AvailableSkills = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].AvailableSkills;
                List<int> SkillLevels = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].SkillLevel;

                // Same skill offset as in FillData, so it matches the GetMenuObjects layout: 4
                // plus one for each pet that is set.
                int childToStartFrom = 4;
                if (!string.IsNullOrEmpty(gladiatorClass.Pet1))
                    childToStartFrom++;
                if (!string.IsNullOrEmpty(gladiatorClass.Pet2))
                    childToStartFrom++;

                bool IncreasedStats = false;
                // The Upgrade calls return whether the upgrade happened, and a point is spent only
                // when they return true.
                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == WeaponUIPerPlayer[0])
                {
                    if (tournament.UpgradeWeapon()) {
                        PointsToSpend[0] -= 1;
                        IncreasedStats = true;
                    }
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ArmorUIPerPlayer[0])
                {
                    if (tournament.UpgradeArmor()) {
                        PointsToSpend[0] -= 1;
                        IncreasedStats = true;
                    }
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ShieldUIPerPlayer[0])
                {
                    if (tournament.UpgradeShield()) {
                        PointsToSpend[0] -= 1;
                        IncreasedStats = true;
                    }
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ThrowingAxeUIPerPlayer[0])
                {
                    if (tournament.UpgradeStoreItem()) {
                        PointsToSpend[0] -= 1;
                        IncreasedStats = true;
                    }
                }

                else if (
                !string.IsNullOrEmpty(gladiatorClass.Pet1) &&
           SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GetMenuObjects[4])
                {
                    // Pet levels stop at 4, which matches the four pet dots drawn by FillData.
                    if (gladiatorClass.Pet1Level < 4) {
                        PointsToSpend[0]--;
                        gladiatorClass.Pet1Level++;
                        IncreasedStats = true;
                    }
                }
                else if (
                !string.IsNullOrEmpty(gladiatorClass.Pet2) && 
                           SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GetMenuObjects[string.IsNullOrEmpty(gladiatorClass.Pet1) ? 4 : 5])
                {
                    if (gladiatorClass.Pet2Level < 4) {
                        PointsToSpend[0]--;
                        gladiatorClass.Pet2Level++;
                        IncreasedStats = true;
                    }
                }
                else
                {
                    for (int i = 0; i < AvailableSkills.Count; i++)
                    {
                        if (GetMenuObjects[i + childToStartFrom] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector) {
                            AbilityData data = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(AvailableSkills[i]).LoadComponentFromGameObject<AbilityData>();
                            // The level is zero-based, so level + 1 is the number of filled dots.
                            // With MaxLevelToUpgrade 3, a skill at level 2 gives 3 >= 3 and stops
                            // without spending.
                            if (SkillLevels[i] + 1 >= data.MaxLevelToUpgrade) {
                                break;
                            }

                            PointsToSpend[0]--;
                            SkillLevels[i]++;
                            IncreasedStats = true;
                            break;
                        }
                    }

             


                }

                // Runs after every attempt so the dots and the points label match the new state.
                // The rebuilt GetMenuObjects holds the same row objects, so the current selection
                // still matches.
                FillData();
                if (!IncreasedStats) {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
                }
            } else {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
            }
        }
    }
    /// <summary>
    /// Only one of the tooltip and the scroll list is visible at a time.
    /// </summary>
    public void ShowHideTooltip(bool show = true)
    {
        TooltipRoot.SetActive(show);
        ScrollViewRoot.SetActive(!show);
    }
    /// <summary>
    /// Uses the same row matching as ActionOnSelection, then writes the selected row's details into
    /// the tooltip text without changing which panel is visible.
    /// </summary>
    public void UpdateTooltipFromSelection()
    {
        TournamentManagerTrigger tournament = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<TournamentManagerTrigger>();
        if (tournament != null)
        {
            TournamentManagerTrigger.GladiatorClassUpgradeSystemData gladiatorClass = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId];
            List<AssetId> AvailableSkills = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].AvailableSkills;
            List<int> SkillLevels = tournament.GladiatorClasses[(int)TournamentManagerTrigger.PrimaryHeroClassId].SkillLevel;

            int childToStartFrom = 4;
            if (!string.IsNullOrEmpty(gladiatorClass.Pet1))
                childToStartFrom++;
            if (!string.IsNullOrEmpty(gladiatorClass.Pet2))
                childToStartFrom++;

            if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == WeaponUIPerPlayer[0])
            {
                // Describes the weapon at its current level, read from WeaponList at the class's
                // Weapon index.
                EquipmentItemData weaponItem = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(gladiatorClass.WeaponList[gladiatorClass.Weapon].Id).LoadComponentFromGameObject<EquipmentItemData>();
                ShowTooltipForWeapon(weaponItem);
                return;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ArmorUIPerPlayer[0])
            {
                // Passes the armor asset id, which ShowTooltipForArmor looks up among the
                // preloaded hero skins.
                ShowTooltipForArmor(gladiatorClass.ArmorList[gladiatorClass.Armor].Id);
                return;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ShieldUIPerPlayer[0])
            {
                EquipmentItemData shieldItem = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(gladiatorClass.ShieldList[gladiatorClass.Shield].Id).LoadComponentFromGameObject<EquipmentItemData>();
                // Shields use the weapon tooltip, which picks the shield title because the item is
                // not a WeaponItemData.
                ShowTooltipForWeapon(shieldItem);
                return;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ThrowingAxeUIPerPlayer[0])
            {
                // StoreItemType is indexed by the current StoreItemLevel.
                AbilityData storeItem = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(gladiatorClass.StoreItemType[gladiatorClass.StoreItemLevel].Id).LoadComponentFromGameObject<AbilityData>();
                ShowTooltip(storeItem);
                return;
            }


            else if ( !string.IsNullOrEmpty(gladiatorClass.Pet1) &&
            SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GetMenuObjects[4]) {
                // Pet data is loaded from Resources by the pet id under the Gladiators/Animals
                // folder.
                GladiatorTemplateData data = Resources.Load<GladiatorTemplateData>("Gladiators/Animals/" + gladiatorClass.Pet1);
                ShowTooltipForPet(data);
                return;
            }
            else if (!string.IsNullOrEmpty(gladiatorClass.Pet2) && 
                SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GetMenuObjects[string.IsNullOrEmpty(gladiatorClass.Pet1) ? 4 : 5]) {
                GladiatorTemplateData data = Resources.Load<GladiatorTemplateData>("Gladiators/Animals/" + gladiatorClass.Pet2);
                ShowTooltipForPet(data);
                return;
            }
            else
            {
                // This loop has no break, so every skill row that matches rewrites the tooltip.
                for (int i = 0; i < AvailableSkills.Count; i++)
                {
                    if (GetMenuObjects[i + childToStartFrom] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
                    {
                        AbilityData data = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(AvailableSkills[i]).LoadComponentFromGameObject<AbilityData>();
                        ShowTooltip(data);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows the pet's name, description and damage range, followed by fixed text for the higher
    /// pet levels.
    /// </summary>
    public void ShowTooltipForPet(GladiatorTemplateData pet) {
        TooltipTitle.GetComponent<TextMeshProUGUI>().text = pet.DisplayName;
        TooltipText.GetComponent<TextMeshProUGUI>().text = pet.Description;
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\nDamage\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(pet.StartingAttributes.MinDamage.ToString() + "-" + pet.StartingAttributes.MaxDamage.ToString()));

        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\nII级 \n攻 击 两 次 ";
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\nIII级 \n伤 害 +50%";
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\nIV级 \n攻 击 造 成 眩 晕 1秒 ";
    }
    /// <summary>
    /// A WeaponItemData adds a damage line and gets the weapon title, and any other item gets the
    /// shield title. Each bonus line appears only when its value is positive.
    /// </summary>
    public void ShowTooltipForWeapon(EquipmentItemData currentItem)
    {
        TooltipText.GetComponent<TextMeshProUGUI>().text = "";
        WeaponItemData item = currentItem as WeaponItemData;
        if (item != null)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nDamage:\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(item.MinDamage.ToString("F0") + "-" + item.MaxDamage.ToString("F0")));
            TooltipTitle.GetComponent<TextMeshProUGUI>().text = "升 级 武 器 ";
        }
        else {
            TooltipTitle.GetComponent<TextMeshProUGUI>().text = "升 级 盾 牌 ";
        }
        if (currentItem.BonusDamage > 0)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\n伤 害 ： +" + currentItem.BonusDamage.ToString();
        }
        if (currentItem.BonusHealth > 0)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nHealth\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize("+" + currentItem.BonusHealth.ToString()));
        }
        if (currentItem.BonusMovement > 0)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nMovement: +" + currentItem.BonusMovement.ToString();
        }
        if (currentItem.BonusUltimateSlot > 0)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nUltimate: +" + currentItem.BonusUltimateSlot.ToString() + "秒 ";
        }

        // The block line appears only when the minimum block percentage is positive, and it shows
        // the range from minimum to maximum.
        if (currentItem.ShieldDamageBlockPercentageMin > 0) {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\n可 格 挡 伤 害 \n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(currentItem.ShieldDamageBlockPercentageMin.ToString() + "% - "
                + currentItem.ShieldDamageBlockPercentageMax.ToString() + "%"))  ;
        }
    }

    /// <summary>
    /// Finds the preloaded hero skin whose asset id matches, stopping at the first match, and shows
    /// its health bonus when positive.
    /// </summary>
    public void ShowTooltipForArmor(long armor)
    {
        HeroGladiatorWeaponArmorSkin item = null;
        for (int i = 0; i < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins.Length; i++) {
            if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins[i].UniqueAssetId.Id == armor) {
                item = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins[i];
                break;
            }
        }
        TooltipText.GetComponent<TextMeshProUGUI>().text = "";
        TooltipTitle.GetComponent<TextMeshProUGUI>().text = "升 级 盔 甲 ";
        if (item.Health > 0)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nHealth\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize("+" + item.Health.ToString()));
        }
    }
    /// <summary>
    /// Builds the tooltip from the description, each BaseScriptData component's text and the charge
    /// count. It ends with an input hint, or "Passive" when no hotkey remains.
    /// </summary>
    public void ShowTooltip(AbilityData slot)
    {
        TooltipTitle.GetComponent<TextMeshProUGUI>().text = slot.DisplayName;
        BaseScriptData[] InAbilityObjects = slot.GetComponents<BaseScriptData>();

        TooltipText.GetComponent<TextMeshProUGUI>().text = slot.BasicDescription;
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n";

        for (int i = 0; i < InAbilityObjects.Length; i++)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += InAbilityObjects[i].GetTooltipDescription();
        }
        if (slot.UsesCharges)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n可 使 用 {0}次 ", slot.Charges);
        }

        // On keyboard the list is the earlier hotkeys followed by the current one. A gamepad
        // replaces it with the current controller hotkey followed by its history, or with nothing
        // when that hotkey is None.
        List<HotkeyId> allhotkeys = new List<HotkeyId>();
        allhotkeys.AddRange(slot.TriggersWithHotkeyHistory_Keyboard);
        allhotkeys.Add(slot.TriggersWithHotkey_Keyboard);
        if (GenericGamepadInput.IsGamePadConnectedOnPC())
        {
            allhotkeys.Clear();
            if (slot.TriggersWithHotkey_ControllerForPC != HotkeyId.None)
            {
                allhotkeys.Add(slot.TriggersWithHotkey_ControllerForPC);
                allhotkeys.AddRange(slot.TriggersWithHotkeyHistory_ControllerForPC);
            }
        }

        // Removes None entries and steps i back so the shifted entry is checked too. For example,
        // [None, A, None] becomes [A].
        for (int i = 0; i < allhotkeys.Count; i++)
        {
            if (allhotkeys[i] == HotkeyId.None)
            {
                allhotkeys.RemoveAt(i);
                i--;
            }
        }

        if (allhotkeys.Count > 0)
        {
            string finalbutton = string.Empty;
            //add buttons;
            for (int i = 0; i < allhotkeys.Count; i++)
            {
                if (GenericGamepadInput.IsGamePadConnectedOnPC())
                {
                    finalbutton += "<sprite=" + VillageBuilding.GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(allhotkeys[i])) + ">";
                }
                else
                {
                    finalbutton += SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(allhotkeys[i]);
                }
                if (i + 1 < allhotkeys.Count)
                {
                    finalbutton += " + ";
                }
            }

            // The special move key defaults to the fourth action's key text. With a gamepad it
            // becomes the sprite for the sixth action button.
            string specialmove = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.FourthActionButton);
            string holdbutton = string.Empty;
            bool holdbutton_islefttrigger = false;

            if (GenericGamepadInput.IsGamePadConnectedOnPC())
            {
                specialmove = "<sprite=" + VillageBuilding.GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(HotkeyId.SixthActionButton)) + ">";

                // Holding the left trigger applies only with a gamepad connected, and it overrides
                // the press or hold wording below.
                if (slot.MustHoldLeftTriggerForGamepads)
                {
                    holdbutton_islefttrigger = true;
                }

            }

            if (holdbutton_islefttrigger)
            {
                holdbutton = "Hold " + "<sprite=" + VillageBuilding.GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(HotkeyId.SixthActionButton)) + ">";
                TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\n" + holdbutton + string.Format(" and press {0} to use", finalbutton);
            }
            else
            {
                string pressOrHold = "\n\n按 下 ";

                // Abilities triggered by holding a button get the hold label instead of the press
                // label.
                if (slot.TriggersByHavingButtonDown)
                {
                    pressOrHold = "\n\n按 住 ";
                }

                TooltipText.GetComponent<TextMeshProUGUI>().text += pressOrHold + string.Format("{0}使 用 ", finalbutton);

            }

            if (slot.TriggersByHavingButtonDown)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n按 {0}使 用 特 殊 技 能 ", specialmove);
            }
            // Combo conditions are added after the usage line, and an alternative run condition is
            // appended after that.
            if (slot.TriggersAsCombo == ComboHotkeyId.BlockMustBeActive)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("， 当 格 挡 时 ");
            }
            else if (slot.TriggersAsCombo == ComboHotkeyId.RunMustBeActive)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("， 当 奔 跑 时 ");
            }
            if (slot.AlternativeTriggersAsCombo == ComboHotkeyId.RunMustBeActive)
            {
                TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("或 奔 跑 时 ");
            }
        }
        else
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n\nPassive");
        }
    }
}
