/*
 * Runs the title screen. On first boot it waits for the SteamManager and the player profile to be
 * ready before showing the main menu; on later visits it runs the gladiator in from the right and
 * then shows the menu. All input goes through PerformAction, which finds the one active screen
 * (splash, options, credits, delete confirmation, save slots, game mode, difficulty, races,
 * classes or main menu) and moves the shared MainMenuSelector across that screen's buttons through
 * SelectorManager. Choices made on earlier screens (save slot index, difficulty, race) are kept in
 * fields and used when a campaign is created or a class is picked. OnPlay hides every menu screen,
 * locks input and runs the gladiator off to the right before it loads the village, the intro or
 * the tournament arena.
 */
using System.Collections;
using UnityEngine;

public class UIMainMenu : SingletonMonoBehaviour<UIMainMenu>
{
    /// <summary>
    /// Static, so it keeps its value when this scene is loaded again. Awake clears it the first
    /// time, so only the first menu load runs the profile loading sequence. Every later return to
    /// the menu takes the gladiator run-in path instead.
    /// </summary>
    public static bool IsFirstTimeBoot = true;

    /// <summary>
    /// Set to true when the main menu's introduction button starts the intro. Because it is static,
    /// it stays set after this scene is replaced, and nothing in this class sets it back to false.
    /// </summary>
    public static bool IsPlayingIntroFromMainMenu;

    /// <summary>
    /// Parent object whose children AnimateDots lights one at a time as a loading indicator. That
    /// animation repeats for as long as this object stays active.
    /// </summary>
    public GameObject LoadingSyncUI;

    /// <summary>
    /// TooltipDifficultyMessages[i] is shown when Difficulty_MainMenuButtons[i] is selected, so
    /// this array must be at least as long as that button array.
    /// </summary>
    [TextArea(3, 3)]
    public string[] TooltipDifficultyMessages;
    public GameObject TooltipForDifficulty;
    [TextArea(3, 3)]
    public string[] TooltipClassesMessages;
    public GameObject TooltipForClasses;

    [TextArea(3, 3)]
    public string[] TooltipGameModeMessages;
    public GameObject TooltipForGamemode;

    [TextArea(3, 3)]
    public string DeleteSaveMessage;
    public GameObject DeleteTextUI;

    /// <summary>
    /// Indexed the same way as Races. Each entry is a format string whose {0} receives the bonus
    /// number chosen in SetRaceBonusTooltip.
    /// </summary>
    public string[] TooltipRaceBonusMessages;
    public GameObject TooltipForRaces;

    public GameObject LetterHotKeyForSplash;

    public GameObject SplashScreenStuff;

    /// <summary>
    /// Each screen root below is switched with SetActive. PerformAction tests activeInHierarchy in
    /// a fixed order, so if two screens were on at once, the branch tested first would handle the
    /// input.
    /// </summary>
    public GameObject MainMenuStuff;
    public GameObject CreditsScreen;
    public GameObject ProfileSlotsScreen;
    public GameObject DifficultyScreen;
    public GameObject ConfirmDeleteScreen;
    public GameObject RacesScreen;
    public GameObject GameModeScreen;
    public GameObject ClassesScreen;
    public GameObject IntroductionScreen;
    /// <summary>
    /// Text element showing "page/total", written by SetIntroductionPageIndex.
    /// </summary>
    public GameObject IntroductionPageIndex;
    /// <summary>
    /// Each child is one introduction page. The page navigation methods act on the first active
    /// child they find, so only one page should be active at a time.
    /// </summary>
    public GameObject IntroductionPagesRoot;
    /// <summary>
    /// Has a Spine SkeletonAnimation on itself and an AvatarClothesSystem on a parent. The clothing
    /// preview and the run animations both act through this object.
    /// </summary>
    public GameObject Gladiator;
    public GameObject PlayGameMessage;
    /// <summary>
    /// One selector shared by every screen. Each screen change calls SetSelectorTo with the new
    /// screen's starting button, so the selector never points at a hidden screen's button.
    /// </summary>
    public GameObject MainMenuSelector;
    public GameObject RootCanvas;
    public GameObject BlurCanvas;
    /// <summary>
    /// Button order carries meaning in PerformAction: 0 opens game mode, 1 plays the intro, 2
    /// options, 3 credits, 4 exit.
    /// </summary>
    public GameObject[] ToSelect_MainMenuButtons;
    /// <summary>
    /// Positions 0 to 2 map directly to campaign slot indices in PlayerProfile.Data.Campaign.
    /// </summary>
    public GameObject[] SaveSlots_MainMenuButtons;
    /// <summary>
    /// 0 is Easy, 1 is Normal and 2 is Lion. ShowDifficultyForSlot starts the selector on index 1.
    /// </summary>
    public GameObject[] Difficulty_MainMenuButtons;
    /// <summary>
    /// Index 0 cancels and index 1 confirms the deletion. The screen opens with index 0 selected.
    /// </summary>
    public GameObject[] ConfirmDeleteButtons;
    /// <summary>
    /// 0 is Greek, 1 is African and 2 is Egyptian, both for SelectedRace and for the tooltip index.
    /// </summary>
    public GameObject[] Races;
    /// <summary>
    /// Index 0 leads to the save slots (campaign, OnPlay(0)). Index 1 leads to class selection
    /// (tournament, OnPlay(1)).
    /// </summary>
    public GameObject[] GameMode_Buttons;
    /// <summary>
    /// 0 is SwordAndShield, 1 is TridentAndNet and 2 is Beastmaster.
    /// </summary>
    public GameObject[] ClassButtons;
    public GameObject MenuScrollObject;
    /// <summary>
    /// The two positions MenuScrollObject moves between when the credits are shown and hidden.
    /// </summary>
    public Vector3 ScrollToCreditsPosition;
    public Vector3 ScrollToMainMenuPosition;
    /// <summary>
    /// Holds the running credits scroll coroutine. While it is not null, PerformAction ignores all
    /// input. The completion callbacks set it back to null.
    /// </summary>
    Coroutine ScrollRoutine;

    /// <summary>
    /// MusicTrack starts in Awake. StoryVocalSfx is played by OnPlay.
    /// </summary>
    public AudioClip MusicTrack;
    public AudioClip StoryVocalSfx;

    public Texture2D DefaultSkinToShow;
    public Texture2D CoolSkinToShowAtBoot;

    /// <summary>
    /// Set when a difficulty is confirmed and passed to CreateNewCampaign once a race is confirmed.
    /// </summary>
    ProfileDifficultyId SelectedDificulty;
    /// <summary>
    /// Worked out again on every input while the races screen is active.
    /// UpdateGladiatorTextureFromCampaignIndex also uses it to colour the preview of an empty slot.
    /// </summary>
    GladiatorRaceId SelectedRace;
    /// <summary>
    /// Item ids used for the preview when no campaign slot is selected (index -1).
    /// </summary>
    const long DefaultCoolArmor = 131875117835239710;
    const long DefaultCoolShield = 131835601596745904;
    const long DefaultCoolWeapon = 131835601736045265;
    /// <summary>
    /// While false, PerformAction returns at once. OnPlay, the intro button and the last
    /// introduction page set it to false. Only OnScreenTurnBlack_HideIntroduction sets it back to
    /// true.
    /// </summary>
    bool AllowButtonActions = true;
    /// <summary>
    /// -1 means no slot. The slot screen sets it from the selector on each input, and the delete,
    /// race and campaign creation steps read it later.
    /// </summary>
    int SaveSlotSelectedCampaignIndex = -1;
    int SlotIndexToCreateNewCampaign;

    /// <summary>
    /// Updates the gladiator preview in one of three ways. Index -1 shows the fixed default gear as
    /// Greek. An empty slot shows a second fixed gear set in SelectedRace, which lets the races
    /// screen preview follow the highlighted race. A filled slot shows the saved gladiator's
    /// armour, shield, weapon, skins and race. Any index other than -1 must be valid for
    /// Data.Campaign. For example, moving to slot 2 while Campaign[2] is null shows the fixed set
    /// in the current SelectedRace.
    /// </summary>
    private void UpdateGladiatorTextureFromCampaignIndex(int index)
    {
        if (index == -1)
        {
            VillageActionsManager.RefreshMyGladiator(Gladiator.GetComponentInParent<AvatarClothesSystem>(),
                DefaultCoolArmor,
                DefaultCoolShield,
                DefaultCoolWeapon,
                null, //Active Skins
                GladiatorRaceId.Greek);
        }
        else if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index] == null)
        {
            // Fixed gear for an empty slot. Only the race changes between calls.
            VillageActionsManager.RefreshMyGladiator(Gladiator.GetComponentInParent<AvatarClothesSystem>(),
                131874508197317004,
                131733356995752264,
                131733357027471198,
                null, //Active Skins
                SelectedRace);
        }
        else
        {
            // All five values come from the saved gladiator in that slot.
            VillageActionsManager.RefreshMyGladiator(Gladiator.GetComponentInParent<AvatarClothesSystem>(),
          SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.ArmorWearing.Id,
          SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.ShieldNetUsing.Id, 
          SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.WeapongUsing.Id,
          SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.ActiveSkins2,
          SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.Race);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Sets up the delete hint text, the gladiator material and the music, then chooses between the
    /// first-boot loading path and the returning run-in path.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Uses the keyboard text for Delete by default and replaces it with a gamepad sprite when
        // a pad is connected.
        string actionKey = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.Delete);
        
        if (GenericGamepadInput.IsGamePadConnectedOnPC())
        {
            // A TextMeshPro sprite tag for the ThirdActionButton's gamepad image. PerformAction
            // accepts that button as delete when the input comes from a controller.
            actionKey = string.Format("<sprite={0}>",
                VillageBuilding.GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.ConvertHotkeyToGamepadButton(HotkeyId.ThirdActionButton)));
        }

        DeleteTextUI.GetComponent<TMPro.TextMeshProUGUI>().text = string.Format(
            DeleteSaveMessage, 
            VillageBuilding.ColorCodeRedish(actionKey));

        // Builds the gladiator material from the texture cached on the profile. Start runs after
        // Awake and fills that cache only while it is still null.
        Gladiator.GetComponentInParent<AvatarClothesSystem>().CreateMaterial_FromDynamic(
          AvatarClothesSystem.GetPlatformFormatForDynamicTexture(),
          SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(MusicTrack, 0.0f, false);

        // Only the first menu load in a session takes this branch, because the flag is cleared
        // straight away.
        if (IsFirstTimeBoot)
        {
            IsFirstTimeBoot = false;
            StartCoroutine(LoadProfileAndEnterMainMenu());
        }
        else
        {
            // The menu is shown right away. MoveGladiatorAndShowMenu calls SwitchToMenu again when
            // the run-in ends, which resets the selector to the first button.
            SwitchToMenu();
            StartCoroutine(MoveGladiatorAndShowMenu());
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Loads the profile before the menu appears. It runs from Awake on first boot and from the
    /// splash screen's accept action.
    /// </summary>
    IEnumerator LoadProfileAndEnterMainMenu()
    {
        // Hides the splash first, so PerformAction no longer takes its splash branch and cannot
        // start this coroutine a second time.
        SplashScreenStuff.SetActive(false);

        yield return null;

        // Polls once per frame with no time limit. The menu appears only after initialization has
        // finished.
        while (!SingletonMonoBehaviour<SteamManager>.Instance.Initialized)
        {
            yield return null;
        }

        // LoadForUser only starts the load, so readiness is polled below.
        SingletonMonoBehaviour<PlayerProfile>.Instance.LoadForUser();

        while (!SingletonMonoBehaviour<PlayerProfile>.Instance.IsProfileReady)
        {
            yield return null;
        }
        
        SwitchToMenu();
    }

    /// <summary>
    /// Sets the rich presence to the menu and closes any full-screen tutorial.
    /// </summary>
    private void Start()
    {
        SingletonMonoBehaviour<RichPresenceManager>.Instance.SetPresence(PresenceId.Menu);
        SingletonMonoBehaviour<TutorialManager>.Instance.CloseFullScreenTutorial();

        // Runs only when no texture is cached yet. It builds the default preview (index -1) and
        // caches its atlas, so later Awake calls build the material from it.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture == null)
        {
            UpdateGladiatorTextureFromCampaignIndex(-1);

            SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture = Gladiator.GetComponentInParent<AvatarClothesSystem>().DynamicAtlas;
        }
    }

    /// <summary>
    /// Lights the LoadingSyncUI children one at a time, with a 0.4 s wait before each. After the
    /// last one lights, it waits once more, turns all of them off and starts again. With three
    /// children: on at 0.4, 0.8 and 1.2 s, all off at 1.6 s, the first one on again at 2.0 s. The
    /// loop stops at its next check once LoadingSyncUI is inactive. It needs at least one child,
    /// because GetChild(index) is called without a count check.
    /// </summary>
    IEnumerator AnimateDots()
    {
        int index = 0;
        float waitPerDot = 0.4f;

        LoadingSyncUI.SetActive(true);

        for (int i = 0; i < LoadingSyncUI.transform.childCount; i++)
        {
            LoadingSyncUI.transform.GetChild(i).gameObject.SetActive(false);
        }

        while (LoadingSyncUI.activeSelf)
        {
            yield return new WaitForSeconds(waitPerDot);
            LoadingSyncUI.transform.GetChild(index).gameObject.SetActive(true);

            index++;

            if (index >= LoadingSyncUI.transform.childCount)
            {
                index = 0;

                yield return new WaitForSeconds(waitPerDot);

                for (int i = 0; i < LoadingSyncUI.transform.childCount; i++)
                {
                    LoadingSyncUI.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Single input entry point for the whole menu. After the lock checks, exactly one screen
    /// branch runs, chosen by the first active screen in a fixed order. On most screens, "back" is
    /// the Menu key on keyboard (controller null) or SecondaryActionButton on a gamepad, while Menu
    /// from a gamepad opens the options.
    /// </summary>
    public void PerformAction(HotkeyId id,  GamepadButtonId buttonId, GamepadInput controller)
    {
        // Input is dropped while play, the intro or the intro's closing fade is in progress.
        if (!AllowButtonActions)
        {
            return;
        }
        // Ignores input during black fades, so a screen cannot change partway through a
        // transition.
        if (SingletonMonoBehaviour<UIBlackFade>.Instance.IsFadingIn ||
            SingletonMonoBehaviour<UIBlackFade>.Instance.IsFadingOut)
        {
            return;
        }
        if (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
        {
            return;
        }
        // A credits scroll is in progress. It clears this field in its completion callback.
        if (ScrollRoutine != null)
        {
            return;
        }
        
        if (SplashScreenStuff.activeInHierarchy)
        {
            // From the splash, only the main action continues. It loads the profile and then shows
            // the menu.
            if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                StartCoroutine(LoadProfileAndEnterMainMenu());
                return;
            }
        }
        else if (SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible())
        {
            // While the options overlay is visible it receives all input, so the menu underneath
            // does not react.
            SingletonMonoBehaviour<OptionsManager>.Instance.PerformAction(id, buttonId, controller);
            return;
        }
        else if (CreditsScreen.activeInHierarchy)
        {
             // Back from the credits scrolls the view back down. The screen is turned off only
             // when that scroll ends.
             if((controller == null && id == HotkeyId.Menu) ||
                (controller != null && id == HotkeyId.SecondaryActionButton))
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                HideCredits();
                return;
            }
            // Reached only with a controller, because the keyboard Menu key was handled above as
            // back.
            if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
                return;
            }
        }
        else if (ConfirmDeleteScreen.activeInHierarchy)
        {
            if (id == HotkeyId.MoveUp)
            {
                // The last two arguments are the same on every screen's move calls, so all menus
                // move the selector the same way.
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, ConfirmDeleteButtons,
                  RootCanvas, false, true);

            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, ConfirmDeleteButtons,
                    RootCanvas, false, true);

            }
            else if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // Index 1 confirms the deletion. It uses the slot index stored when the delete key
                // was pressed on the slot screen.
                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ConfirmDeleteButtons[1])
                {
                    // Deletes the campaign and saves right away, then refreshes that slot's label
                    // and preview so the slot screen shows it as empty.
                    SingletonMonoBehaviour<PlayerProfile>.Instance.DeleteCampaign(SaveSlotSelectedCampaignIndex);
                    SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();

                    SetTextForSaveSlot(SaveSlotSelectedCampaignIndex);
                    UpdateGladiatorTextureFromCampaignIndex(SaveSlotSelectedCampaignIndex);

                    ConfirmDeleteScreen.SetActive(false);
                    ProfileSlotsScreen.SetActive(true);
                    // Returns the selector to the slot that was just cleared.
                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector,
                      SaveSlots_MainMenuButtons[SaveSlotSelectedCampaignIndex], RootCanvas, true);
                    return;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ConfirmDeleteButtons[0])
                {
                    // Cancelling returns the selector to the first slot, not the slot being
                    // deleted.
                    ConfirmDeleteScreen.SetActive(false);
                    ProfileSlotsScreen.SetActive(true);
                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector,
                      SaveSlots_MainMenuButtons[0], RootCanvas, true);
                    return;
                }
            }
            else if ((controller == null && id == HotkeyId.Menu) ||
                     (controller != null && id == HotkeyId.SecondaryActionButton))
                    {
                // Back behaves the same as cancel.
                ConfirmDeleteScreen.SetActive(false);
                ProfileSlotsScreen.SetActive(true);
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector,
                    SaveSlots_MainMenuButtons[0], RootCanvas, true);
                return;
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
                return;
            }
        }
        else if (ProfileSlotsScreen.activeInHierarchy)
        {
            // Finds the slot from the selector before any move in this call. It is -1 when the
            // selector is on none of the three slots.
            if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[0])
            {
                SaveSlotSelectedCampaignIndex = 0;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[1])
            {
                SaveSlotSelectedCampaignIndex = 1;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[2])
            {
                SaveSlotSelectedCampaignIndex = 2;
            }
            else
            {
                SaveSlotSelectedCampaignIndex = -1;
            }

            if (id == HotkeyId.MoveUp)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, SaveSlots_MainMenuButtons,
                  RootCanvas, false, true);

                // After the move, the preview follows the newly highlighted slot.
                // SaveSlotSelectedCampaignIndex is updated on the next input.
                for (int i = 0; i < SaveSlots_MainMenuButtons.Length; i++)
                {
                    if (SaveSlots_MainMenuButtons[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
                    {
                        UpdateGladiatorTextureFromCampaignIndex(i);
                    }
                }
                return;
            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, SaveSlots_MainMenuButtons,
                    RootCanvas, false, true);

                for (int i = 0; i < SaveSlots_MainMenuButtons.Length; i++)
                {
                    if (SaveSlots_MainMenuButtons[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
                    {
                        UpdateGladiatorTextureFromCampaignIndex(i);
                    }
                }
                return;
            }
            else if (id == HotkeyId.MainActionButton)
            {
                // Does nothing when no slot is highlighted.
                if (SaveSlotSelectedCampaignIndex != -1)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                    // A filled slot starts its campaign at once. An empty slot starts new-campaign
                    // creation with the difficulty screen.
                    if (!SingletonMonoBehaviour<PlayerProfile>.Instance.IsCampaignSlotEmpty(SaveSlotSelectedCampaignIndex))
                    {
                        SingletonMonoBehaviour<PlayerProfile>.Instance.PlayCampaign(SaveSlotSelectedCampaignIndex);
                        OnPlay(0);
                        return;
                    }
                    else
                    {
                        ShowDifficultyForSlot(SaveSlotSelectedCampaignIndex);
                        return;
                    }
                }
      
            }
            else if (id == HotkeyId.Delete ||
                (controller != null && id == HotkeyId.ThirdActionButton))
            {
                // Maps the selector to a slot again, the same way as at the top of this branch.
                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[0])
                {
                    SaveSlotSelectedCampaignIndex = 0;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[1])
                {
                    SaveSlotSelectedCampaignIndex = 1;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[2])
                {
                    SaveSlotSelectedCampaignIndex = 2;
                }
                else
                {
                    SaveSlotSelectedCampaignIndex = -1;
                }

                // Only a filled slot opens the confirmation screen, with the selector on the
                // cancel button.
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[SaveSlotSelectedCampaignIndex] != null)
                {
                    ProfileSlotsScreen.SetActive(false);
                    ConfirmDeleteScreen.SetActive(true);
                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector,
                        ConfirmDeleteButtons[0], RootCanvas, true);
                    return;
                }
            }
            else if ((controller == null && id == HotkeyId.Menu) ||
                (controller != null && id == HotkeyId.SecondaryActionButton))
            {
                // Back from the slots returns to the game mode screen.
                SwitchToGameMode();
                return;
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
                return;
            }
        }
        else if (GameModeScreen.activeInHierarchy)
        {
            if (id == HotkeyId.MoveUp)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, GameMode_Buttons,
                      RootCanvas, false, true);
                // The text comes from the key pressed, not from the button now selected.
                TooltipForGamemode.GetComponent<TMPro.TextMeshProUGUI>().text = TooltipGameModeMessages[0];
            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, GameMode_Buttons,
                        RootCanvas, false, true);
                TooltipForGamemode.GetComponent<TMPro.TextMeshProUGUI>().text = TooltipGameModeMessages[1];
            }
            else if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // Index 0 goes to the save slots. Index 1 goes to class selection for the
                // tournament.
                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GameMode_Buttons[0])
                {
                    ShowSaveSlots();
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GameMode_Buttons[1])
                {
                    GameModeScreen.SetActive(false);
                    ClassesScreen.SetActive(true);
                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ClassButtons[0], RootCanvas, true);
                    SetClassesTooltip();
                }
            }
            else if ((controller == null && id == HotkeyId.Menu) ||
              (controller != null && id == HotkeyId.SecondaryActionButton))
            {
                GameModeScreen.SetActive(false);
                MainMenuStuff.SetActive(true);
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ToSelect_MainMenuButtons[0], RootCanvas, true);
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
            }
            SetDifficultyTooltip();
            return;
        }
        else if (DifficultyScreen.activeInHierarchy)
        {
            // The difficulty is read before any move, so on the main action it is the highlighted
            // one. It stays Easy if the selector is on none of the three buttons.
            ProfileDifficultyId newDifficulty = ProfileDifficultyId.Easy;
            if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[0])
            {
                newDifficulty = ProfileDifficultyId.Easy;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[1])
            {
                newDifficulty = ProfileDifficultyId.Normal;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[2])
            {
                newDifficulty = ProfileDifficultyId.Lion;
            }

            if (id == HotkeyId.MoveUp)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, Difficulty_MainMenuButtons,
                      RootCanvas, false, true);
            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, Difficulty_MainMenuButtons,
                        RootCanvas, false, true);
            }
            else if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // Kept until a race is confirmed. The campaign is created only on the races
                // screen.
                SelectedDificulty = newDifficulty;
                DifficultyScreen.SetActive(false);
                RacesScreen.SetActive(true);
                // The races screen always opens with the first race selected.
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, Races[0], RootCanvas, true);
                SetRaceBonusTooltip();
            }
             else if((controller == null && id == HotkeyId.Menu) ||
                (controller != null && id == HotkeyId.SecondaryActionButton))
            {
                DifficultyScreen.SetActive(false);
                ProfileSlotsScreen.SetActive(true);
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[0], RootCanvas, true);
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
            }
            // Runs after every input on this screen, so the tooltip follows a move made in this
            // call.
            SetDifficultyTooltip();
            return;
        }
        else if (ClassesScreen.activeInHierarchy)
        {
            if (id == HotkeyId.MoveUp)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, ClassButtons,
                      RootCanvas, false, true);
            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, ClassButtons,
                        RootCanvas, false, true);
            }
            else if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);

                // SwordAndShield unless the selector is on the second or third class button.
                AlsaRa.Server.Triggers.TournamentManagerTrigger.GladiatorClassID heroClass = AlsaRa.Server.Triggers.TournamentManagerTrigger.GladiatorClassID.SwordAndShield;
                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ClassButtons[0])
                {
                    heroClass = AlsaRa.Server.Triggers.TournamentManagerTrigger.GladiatorClassID.SwordAndShield;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ClassButtons[1])
                {
                    heroClass = AlsaRa.Server.Triggers.TournamentManagerTrigger.GladiatorClassID.TridentAndNet;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ClassButtons[2])
                {
                    heroClass = AlsaRa.Server.Triggers.TournamentManagerTrigger.GladiatorClassID.Beastmaster;
                }

                // Stored in a static field, so it outlives the scene change that OnPlay(1) starts.
                AlsaRa.Server.Triggers.TournamentManagerTrigger.PrimaryHeroClassId = heroClass;
                OnPlay(1);
            }
            else if ((controller == null && id == HotkeyId.Menu) ||
                (controller != null && id == HotkeyId.SecondaryActionButton))
            {
                SwitchToGameMode();
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
            }
            SetClassesTooltip();
            return;
        }
        else if (RacesScreen.activeInHierarchy)
        {
            // Unlike the difficulty screen, the selector moves first and the race is read
            // afterwards, so SelectedRace matches the button that is now highlighted.
            if (id == HotkeyId.MoveUp)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, Races,
                        RootCanvas, false, true);
            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, Races,
                        RootCanvas, false, true);
            }

            SelectedRace = GladiatorRaceId.Greek;
            if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[0])
            {
                SelectedRace = GladiatorRaceId.Greek;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[1])
            {
                SelectedRace = GladiatorRaceId.African;
            }
            else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[2])
            {
                SelectedRace = GladiatorRaceId.Egyptian;
            }

            // After a move, the preview is rebuilt. For an empty slot,
            // UpdateGladiatorTextureFromCampaignIndex uses the SelectedRace just set, so the
            // gladiator shows the highlighted race.
            if (id == HotkeyId.MoveUp)
            {
                UpdateGladiatorTextureFromCampaignIndex(SaveSlotSelectedCampaignIndex);
            }
            else if (id == HotkeyId.MoveDown)
            {
                UpdateGladiatorTextureFromCampaignIndex(SaveSlotSelectedCampaignIndex);
            }
            else if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // Creates the campaign in the slot chosen earlier, with the difficulty and race
                // from the two screens, makes it the active campaign and starts it as campaign
                // mode.
                SingletonMonoBehaviour<PlayerProfile>.Instance.CreateNewCampaign(SaveSlotSelectedCampaignIndex, SelectedDificulty, SelectedRace);
                SingletonMonoBehaviour<PlayerProfile>.Instance.PlayCampaign(SaveSlotSelectedCampaignIndex);
                OnPlay(0);
            }
            else if ((controller == null && id == HotkeyId.Menu) ||
                             (controller != null && id == HotkeyId.SecondaryActionButton))
            {
                // Back returns to the difficulty screen. ShowDifficultyForSlot also hides this
                // screen.
                ShowDifficultyForSlot(1);
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
            }
            // Updated after every input, so the bonus text matches the race just selected.
            SetRaceBonusTooltip();
            return;
        }
        else if (MainMenuStuff.activeInHierarchy)
        {
            if (id == HotkeyId.MoveUp)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, ToSelect_MainMenuButtons,
                  RootCanvas, false, true);
                return;
            }
            else if (id == HotkeyId.MoveDown)
            {
                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, ToSelect_MainMenuButtons,
                    RootCanvas, false, true);
                return;
            }
            else if (id == HotkeyId.Select)
            {

            }
            else if (id == HotkeyId.MainActionButton)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // The button index decides the action, in the order given on
                // ToSelect_MainMenuButtons.
                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[0])
                {
                    SwitchToGameMode();
                    return;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[1])
                {
                    // Locks input and marks the introduction as viewed on the profile before
                    // loading the intro scene.
                    AllowButtonActions = false;
                    IsPlayingIntroFromMainMenu = true;
                    SingletonMonoBehaviour<PlayerProfile>.Instance.Data.HasViewedIntroduction = true;
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadIntroFromMenu();
                    return;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[2])
                {
                    ShowOptions();
                    return;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[3])
                {
                    ShowCredits();
                    return;
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[4])
                {
                    OnExit();
                    return;
                }
            }
            else if (id == HotkeyId.Menu)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
                return;
            }
        }
    }

    /// <summary>
    /// Waits two frames and then fades the black overlay out.
    /// </summary>
    IEnumerator PauseFrameAndShowIntroduction()
    {
        yield return null;
        yield return null;

        SingletonMonoBehaviour<UIBlackFade>.Instance.Hide(null);
    }

    /// <summary>
    /// Shows the message at the same index as the selected difficulty button. It leaves the text
    /// unchanged if the selector is on none of them.
    /// </summary>
    private void SetDifficultyTooltip()
    {
        for (int i = 0; i < Difficulty_MainMenuButtons.Length; i++)
        {
            if (Difficulty_MainMenuButtons[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
            {
                TooltipForDifficulty.GetComponent<TMPro.TextMeshProUGUI>().text = TooltipDifficultyMessages[i];
                break;
            }
        }
    }
    /// <summary>
    /// Works like SetDifficultyTooltip, using ClassButtons and TooltipClassesMessages.
    /// </summary>
    private void SetClassesTooltip()
    {
        for (int i = 0; i < ClassButtons.Length; i++)
        {
            if (ClassButtons[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
            {
                TooltipForClasses.GetComponent<TMPro.TextMeshProUGUI>().text = TooltipClassesMessages[i];
                break;
            }
        }
    }

    /// <summary>
    /// The message is chosen by the selected button's index, and the number put into it comes from
    /// SelectedRace: 8 for Greek, 5 for African, 1 for Egyptian. For example, with Races[1]
    /// selected and SelectedRace African, the text is TooltipRaceBonusMessages[1] with {0} replaced
    /// by 5.
    /// </summary>
    private void SetRaceBonusTooltip()
    {
        for (int i = 0; i < Races.Length; i++)
        {
            if (Races[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
            {
                if (SelectedRace == GladiatorRaceId.Greek)
                {
                    TooltipForRaces.GetComponent<TMPro.TextMeshProUGUI>().text = string.Format(TooltipRaceBonusMessages[i], 8f);
                }
                else if (SelectedRace == GladiatorRaceId.African)
                {
                    TooltipForRaces.GetComponent<TMPro.TextMeshProUGUI>().text = string.Format(TooltipRaceBonusMessages[i], 5f);
                }
                else if (SelectedRace == GladiatorRaceId.Egyptian)
                {
                    TooltipForRaces.GetComponent<TMPro.TextMeshProUGUI>().text = string.Format(TooltipRaceBonusMessages[i], 1);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Callback given to the black fade when the last introduction page ends. It runs once the
    /// screen is black, hides the introduction, fades back in and unlocks input.
    /// </summary>
    private void OnScreenTurnBlack_HideIntroduction()
    {
        HideIntroduction();
        SingletonMonoBehaviour<UIBlackFade>.Instance.Hide(null);

        AllowButtonActions = true;
    }

    /// <summary>
    /// Opens the difficulty screen with Normal (index 1) selected. It hides both the slot screen
    /// and the races screen, because it is reached forward from the slots and backward from the
    /// races.
    /// </summary>
    private void ShowDifficultyForSlot(int slot)
    {
        SlotIndexToCreateNewCampaign = slot;
        RacesScreen.SetActive(false);
        ProfileSlotsScreen.SetActive(false);
        DifficultyScreen.SetActive(true);
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, Difficulty_MainMenuButtons[1], RootCanvas, true);
        SetDifficultyTooltip();
    }

    /// <summary>
    /// Returns to the splash and hides the selector along with the menu.
    /// </summary>
    public void SwitchToSplash()
    {
        SplashScreenStuff.SetActive(true);
        MainMenuStuff.SetActive(false);
        MainMenuSelector.SetActive(false);
    }

    /// <summary>
    /// The selector is turned on one frame after MainMenuStuff becomes active, in
    /// WaitFrameAndActivateSelector.
    /// </summary>
    public void SwitchToMenu()
    {
        SplashScreenStuff.SetActive(false);
        MainMenuStuff.SetActive(true);
        StartCoroutine(WaitFrameAndActivateSelector());
    }

    IEnumerator WaitFrameAndActivateSelector()
    {
        yield return null;
        MainMenuSelector.SetActive(true);
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ToSelect_MainMenuButtons[0], RootCanvas, true);
    }

    /// <summary>
    /// Resets the tooltip to entry 0 to match the selector on GameMode_Buttons[0]. It hides both
    /// screens that go back to this one (classes and slots) and the main menu that goes forward to
    /// it.
    /// </summary>
    public void SwitchToGameMode()
    {
        TooltipForGamemode.GetComponent<TMPro.TextMeshProUGUI>().text = TooltipGameModeMessages[0];
        ClassesScreen.SetActive(false);
        ProfileSlotsScreen.SetActive(false);
        GameModeScreen.SetActive(true);
        MainMenuStuff.SetActive(false);
        MainMenuSelector.SetActive(true);
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, GameMode_Buttons[0], RootCanvas, true);
    }

    /// <summary>
    /// Writes the label on the slot button's second child. An empty slot shows "Empty". A filled
    /// slot shows the difficulty name and the share of available battles won at least once, cut
    /// down to a whole percent. For example, 7 battles won out of 40 gives 17.5, shown as "Normal -
    /// 17%" for a Normal campaign.
    /// </summary>
    private void SetTextForSaveSlot(int slot)
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.IsCampaignSlotEmpty(slot))
        {
            SaveSlots_MainMenuButtons[slot].transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = "Empty";
        }
        else
        {
            int oldBattlesWon = 0;
            for (int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[slot].AttemptedMatches.Count; i++)
            {
                // A match counts once however many times it was won.
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[slot].AttemptedMatches[i].TimesVictorious > 0)
                {
                    oldBattlesWon++;
                }
            }

            float percent = (float)oldBattlesWon / SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.GetTotalBattlesAvailable() * 100;
            SaveSlots_MainMenuButtons[slot].transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[slot].Difficulty.ToString() + " - " + ((int)percent).ToString() + "%";
        }
    }

    /// <summary>
    /// Refreshes all three slot labels each time so they show current progress. The preview shows
    /// slot 0 to match where the selector starts.
    /// </summary>
    private void ShowSaveSlots()
    {
        UpdateGladiatorTextureFromCampaignIndex(0); 

        SetTextForSaveSlot(0);
        SetTextForSaveSlot(1);
        SetTextForSaveSlot(2);

        GameModeScreen.SetActive(false);
        ProfileSlotsScreen.SetActive(true);
        MainMenuStuff.SetActive(false);
        SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[0], RootCanvas, true);
    }

    /// <summary>
    /// gameMode 0 continues the active campaign and gameMode 1 starts the tournament. Everything
    /// else happens in MoveGladiatorAndPlay once the run-off finishes.
    /// </summary>
    public void OnPlay(int gameMode = 0)
    {
        PlayGameMessage.SetActive(true);
        ClassesScreen.SetActive(false);
        GameModeScreen.SetActive(false);
        MainMenuSelector.SetActive(false);
        RacesScreen.SetActive(false);
        ProfileSlotsScreen.SetActive(false);
        DifficultyScreen.SetActive(false);
        MainMenuStuff.SetActive(false);
        // Input stays locked from here until the next scene loads.
        AllowButtonActions = false;
        StartCoroutine(MoveGladiatorAndPlay(gameMode));

        if (gameMode == 0)
        {
            // The vocal plays only for campaigns that have already played their first match. A
            // first-time campaign goes to the intro instead.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(StoryVocalSfx);
            }
        }
        else if (gameMode == 1)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(StoryVocalSfx);
        }
    }

    public void OnExit()
    {
        // Closes the built application. It has no effect when playing in the editor.
        Application.Quit();
    }

    /// <summary>
    /// The credits screen is turned on before it scrolls into view. Storing the coroutine locks
    /// input until OnShowCreditsCompleted runs.
    /// </summary>
    public void ShowCredits()
    {
        CreditsScreen.SetActive(true);
        ScrollRoutine = StartCoroutine(ScrollObjectFromTo(MenuScrollObject, ScrollToMainMenuPosition, ScrollToCreditsPosition, OnShowCreditsCompleted));
    }

    private void OnShowCreditsCompleted()
    {
        ScrollRoutine = null;
    }

    /// <summary>
    /// The credits stay active during the scroll back. OnHideCreditsCompleted turns them off at the
    /// end.
    /// </summary>
    public void HideCredits()
    {
        ScrollRoutine = StartCoroutine(ScrollObjectFromTo(MenuScrollObject, ScrollToCreditsPosition, ScrollToMainMenuPosition, OnHideCreditsCompleted));
    }

    private void OnHideCreditsCompleted()
    {
        ScrollRoutine = null;
        CreditsScreen.SetActive(false);
    }

    public void ShowOptions()
    {
        SingletonMonoBehaviour<OptionsManager>.Instance.Show();
    }

    /// <summary>
    /// Duration of the credits scroll in seconds, and its easing style, read by ScrollObjectFromTo.
    /// </summary>
    public float ScrollRoutineTimeLength = .5f;
    public InterpolationTypeId ScrollRoutineStyle = InterpolationTypeId.BackEaseIn;

    /// <summary>
    /// Moves the target from start to end over ScrollRoutineTimeLength using unscaled time, so it
    /// still runs while Time.timeScale is 0. It waits one frame first, then sets the position each
    /// frame from the start time and length.
    /// </summary>
    IEnumerator ScrollObjectFromTo(GameObject target, Vector3 start, Vector3 end, System.Action onCompleted)
    {
        yield return null;

        float timeLength = ScrollRoutineTimeLength;
        float timeStarted = Time.unscaledTime;

        while (Time.unscaledTime - timeStarted < timeLength)
        {
            target.transform.position = Interpolations.GetValue(start, end, ScrollRoutineStyle, timeStarted, timeLength);
            yield return null;
        }

        // One more GetValue call after the loop, once the elapsed time has reached timeLength,
        // sets the final position.
        target.transform.position = Interpolations.GetValue(start, end, ScrollRoutineStyle, timeStarted, timeLength);


        // The callbacks clear ScrollRoutine, and that is what unlocks menu input.
        if (onCompleted != null)
        {
            onCompleted();
        }
    }

    public void HideIntroduction()
    {
        IntroductionScreen.SetActive(false);
    }

    /// <summary>
    /// Acts on the first active page. If its storyboard has sub-events left, it applies the next
    /// one. Otherwise it moves to the next page, or on the last page fades to black and closes the
    /// introduction. For example, a page with three sub-events at index 0 steps to 1, then to 2,
    /// and the third call changes page.
    /// </summary>
    public void GoToNextIntroductionPage()
    {
        for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
        {
            if (IntroductionPagesRoot.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                UIStoryboardAnimation storyboard = IntroductionPagesRoot.transform.GetChild(i).GetComponent<UIStoryboardAnimation>();
                if (storyboard != null && storyboard.SubEvents != null && storyboard.ActiveSubEventIndex + 1 < storyboard.SubEvents.Length)
                {
                    storyboard.ActiveSubEventIndex++;
                    storyboard.SubEvents[storyboard.ActiveSubEventIndex].Apply(storyboard);
                }
                else
                {
                    if (i == IntroductionPagesRoot.transform.childCount - 1)
                    {
                        // Input stays locked during the fade until
                        // OnScreenTurnBlack_HideIntroduction unlocks it.
                        AllowButtonActions = false;
                        SingletonMonoBehaviour<UIBlackFade>.Instance.Show(OnScreenTurnBlack_HideIntroduction);
                    }
                    else
                    {
                        SetIntroductionPageIndex(i + 1);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Steps back by whole pages only, ignoring sub-events. It does nothing on the first page.
    /// </summary>
    public void GoToPreviousIntroductionPage()
    {
        for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
        {
            if (IntroductionPagesRoot.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                if (i != 0)
                {
                    SetIntroductionPageIndex(i - 1);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Turns every page off, resets the target page's storyboard and applies its first sub-event,
    /// then shows the page. For index 1 of 5 pages, the label reads "2/5".
    /// </summary>
    private void SetIntroductionPageIndex(int index)
    {
        for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
        {
            IntroductionPagesRoot.transform.GetChild(i).gameObject.SetActive(false);
        }

        UIStoryboardAnimation storyboard = IntroductionPagesRoot.transform.GetChild(index).GetComponent<UIStoryboardAnimation>();
        if (storyboard != null)
        {
            if (storyboard.SubEvents != null && storyboard.SubEvents.Length > 0)
            {
                storyboard.ResetSubevents();
                storyboard.SubEvents[0].Apply(storyboard);
            }
        }

        IntroductionPagesRoot.transform.GetChild(index).gameObject.SetActive(true);
        IntroductionPageIndex.GetComponent<UnityEngine.UI.Text>().text = (index + 1).ToString() + "/" + (IntroductionPagesRoot.transform.childCount).ToString();
    }

    /// <summary>
    /// Waits 0.1 s, starts the run animation and mirrors the gladiator on the X axis. It then moves
    /// right at runSpeed until x reaches 6.67 and loads the next scene. From the resting x of about
    /// 2.4966, that takes about (6.67 - 2.4966) / 6 ≈ 0.7 s.
    /// </summary>
    IEnumerator MoveGladiatorAndPlay(int gameMode = 0)
    {
        yield return new WaitForSeconds(0.1f);
        Gladiator.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "run", true);
        Gladiator.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1.0f;
        Gladiator.transform.localScale = new Vector3(Gladiator.transform.localScale.x * -1, Gladiator.transform.localScale.y, Gladiator.transform.localScale.z);

        yield return null;

        // The movement is scaled by Time.deltaTime, so distance per second stays the same at any
        // frame rate.
        while (Gladiator.transform.position.x < 6.67f)
        {
            //Start moving
            Gladiator.transform.position += new Vector3(Time.deltaTime * runSpeed, 0, 0);
            yield return null;
        }

        if (gameMode == 0)
        {
            // On a campaign's first play, it stops the music, sets the first chapter's first match
            // as active, loads the intro, then marks the first match as played and saves.
            if (!SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(null, 0.0f, false);
                SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.Chapters[0].Matches[0];
                SingletonMonoBehaviour<GameSceneManager>.Instance.LoadIntroFromMenu();
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch = true;
                SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
            }
            else
            {
                // Later plays go to the village, tagged as arriving from the main menu.
                VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromMainMenu;
                SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromMenu();
            }
        }
        else if (gameMode == 1)
        {
            // Tournament mode clears the active campaign and loads the arena scene named by the
            // tournament match data.
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign = null;
            SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch = null;
            SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ColosseumTournamentMatchData;
            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadGameFromMenu(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.ArenaScene);
        }
    }

    /// <summary>
    /// Reverse of MoveGladiatorAndPlay. It places the gladiator at x 6.67, where the run-off ends,
    /// runs left at runSpeed until x is no longer above about 2.4966, switches to the stand
    /// animation and shows the menu.
    /// </summary>
    IEnumerator MoveGladiatorAndShowMenu()
    {
        yield return null;

        Gladiator.transform.position = new Vector3(6.67f, Gladiator.transform.position.y, Gladiator.transform.position.z);
        Gladiator.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "run", true);
        Gladiator.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1.0f;

        yield return null;

        while (Gladiator.transform.position.x > 2.4965929984664917f)
        {
            Gladiator.transform.position -= new Vector3(Time.deltaTime * runSpeed, 0, 0);
            yield return null;
        }

        Gladiator.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "stand", true);
        SwitchToMenu();
    }
    /// <summary>
    /// Horizontal speed in world units per second, shared by both run coroutines.
    /// </summary>
    float runSpeed = 6.0f;


    public LocalizedPropertyString LocalizedEmptyText;
    public LocalizedPropertyString LocalizedEasyDifficulyText;
    public LocalizedPropertyString LocalizedNormalDifficulyText;
    public LocalizedPropertyString LocalizedHardcoreDifficultyText;
}
