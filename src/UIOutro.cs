/*
 * Steps through a series of child pages for an intro or outro screen and, after the last page,
 * loads the next scene. The main action advances the pages; it comes either from the keyboard
 * hotkey polled in Update or from gamepad A or B, through the handler registered in Awake and
 * removed in OnDestroy. Each advance finds the active child and shows the next one, which also
 * restarts that page's storyboard. For an outro with a campaign, Start shows the summed best
 * scores and, on Lion difficulty, deletes the active campaign slot and saves the profile.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;

public class UIOutro : MonoBehaviour
{
    public GameObject IntroductionScreen;
    public GameObject IntroductionPageIndex;
    public GameObject IntroductionPagesRoot;
	/// <summary>
	/// When IsIntro is false, true sends the last page to the village instead of the menu.
	/// </summary>
	public bool LoadVillageOnEndOfOutro = false;
    /// <summary>
    /// True skips the score and campaign handling in Start, and makes the last page use the intro
    /// destinations.
    /// </summary>
    public bool IsIntro = false;
    public GameObject FinalScoreText;

    protected void OnDestroy()
    {
        // Unsubscribes so the gamepad event stops calling this destroyed object; a null manager or
        // gamepad skips the removal.
        if (GamepadManager.Instance != null && GamepadManager.Instance.PrimaryGamepad != null)
        {
            GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(OnPrimaryGamepadButtonDown);
        }
    }

    void Awake()
    {
        IntroductionScreen.SetActive(true);
        // Starts on the first page, with every other page hidden.
        SetIntroductionPageIndex(0);

        // Without a primary gamepad at this point, no handler is added and only the keyboard
        // drives the pages.
        if (GamepadManager.Instance.PrimaryGamepad != null)
        {
            GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Add(OnPrimaryGamepadButtonDown);
        }
    }

    void Start()
    {
        // The intro, and an outro with no campaign (a tournament's), have no score and no slot.
        if (IsIntro || PlayerProfile.Instance.ActiveCampaign == null)
        {
            return;
        }

        if (FinalScoreText != null)
        {
            int score = 0;
            // Sums each attempted match's best score; for example, 120, 300 and 0 give "Final
            // Score: 420".
            for (int x = 0; x < PlayerProfile.Instance.ActiveCampaign.AttemptedMatches.Count; x++)
            {
                score += PlayerProfile.Instance.ActiveCampaign.AttemptedMatches[x].BestScoreSoFar;
            }

            FinalScoreText.GetComponent<TextMeshProUGUI>().text = "Final Score: " + score.ToString();
        }

        // Lion difficulty removes the campaign slot and saves the profile as soon as the outro
        // starts, before any page is read.
        if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
        {
            PlayerProfile.Instance.DeleteCampaign(PlayerProfile.Instance.GetActiveCampaignSlotIndex());
            PlayerProfile.Instance.SaveForUser();
        }
    }

    void Update()
    {
        if (PlayerProfile.Instance.Data != null && KeyboardInputManager.Instance != null)
        {
            // Every hotkey pressed this frame is forwarded to PerformAction.
            for (int n = 0; n < GameSettings.Instance.Options.Hotkeys.Count; n++)
            {
                if (KeyboardInputManager.Instance.IsKeyboardActionDown(GameSettings.Instance.Options.Hotkeys[n].ActionId))
                {
                    PerformAction(GameSettings.Instance.Options.Hotkeys[n].ActionId, null);
                }
            }
        }
    }

    public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
    {
        switch (buttonId)
        {
            case GamepadButtonId.A_or_CROSS:
            case GamepadButtonId.B_or_CIRCLE:  // fallthrough 
                PerformAction(HotkeyId.MainActionButton, gamepad);
                break;

            case GamepadButtonId.START:
                PerformAction(HotkeyId.Menu, gamepad);
                break;

            case GamepadButtonId.UP:
                PerformAction(HotkeyId.MoveUp, gamepad);
                break;

            case GamepadButtonId.DOWN:
                PerformAction(HotkeyId.MoveDown, gamepad);
                break;

            case GamepadButtonId.LEFT:
                PerformAction(HotkeyId.MoveLeft, gamepad);
                break;

            case GamepadButtonId.RIGHT:
                PerformAction(HotkeyId.MoveRight, gamepad);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only MainActionButton has an effect; Menu and the move directions sent by the gamepad
    /// handler are ignored.
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadInput gamepad)
    {
        if (id == HotkeyId.MainActionButton)
        {
            GoToNextIntroductionPage();
        }
    }

    private void GoToNextIntroductionPage()
    {
        // Acts only on the first active page; if no page is active, nothing happens.
        for (int n = 0; n < IntroductionPagesRoot.transform.childCount; n++)
        {
            if (IntroductionPagesRoot.transform.GetChild(n).gameObject.activeInHierarchy)
            {
                // The last page leaves the scene instead of advancing. The destination depends on
                // IsIntro, LoadVillageOnEndOfOutro and on Lion difficulty.
                if (n == IntroductionPagesRoot.transform.childCount - 1)
                {
                    if (IsIntro)
                    {
                        // Chosen in the menu, the intro goes back there; else the new campaign's
                        // first match follows.
                        if (UIMainMenu.IsPlayingIntroFromMainMenu)
                        {
                            UIMainMenu.IsPlayingIntroFromMainMenu = false;
                            GameSceneManager.Instance.LoadMenuFromOutro();
                        }
                        else
                        {
                            GameSceneManager.Instance.LoadGameFromMenu(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.ArenaScene);
                        }
                    }
					else if (LoadVillageOnEndOfOutro)
					{
						VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromGreekOrAfrikanOutro;
						GameSceneManager.Instance.LoadVillageFromOutroScene(this.gameObject.scene.name);
					}
					else
					{
                        // Checks for a campaign first; without one, the plain menu load is used.
                        if (PlayerProfile.Instance.ActiveCampaign != null && PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
                            GameSceneManager.Instance.LoadMenuFromOutroDeath();
                        else
                            GameSceneManager.Instance.LoadMenuFromOutro();
                    }
				}
                else
                {
                    SetIntroductionPageIndex(n + 1);
                }

                return;
            }
        }        
    }

    /// <summary>
    /// The index must be a valid child index of IntroductionPagesRoot. Activating the page runs its
    /// storyboard's OnEnable, which restarts the scale animations, before the sub-events are reset
    /// and the first one is applied.
    /// </summary>
    private void SetIntroductionPageIndex(int index)
    {
        for (int n = 0; n < IntroductionPagesRoot.transform.childCount; n++)
        {
            IntroductionPagesRoot.transform.GetChild(n).gameObject.SetActive(false);
        }
        IntroductionPagesRoot.transform.GetChild(index).gameObject.SetActive(true);

        var storyboard = IntroductionPagesRoot.transform.GetChild(index).GetComponent<UIStoryboardAnimation>();
        if (storyboard != null && storyboard.SubEvents != null && storyboard.SubEvents.Length > 0)
        {
            storyboard.ResetSubevents();
            storyboard.SubEvents[0].Apply(storyboard);
        }
    }
}
