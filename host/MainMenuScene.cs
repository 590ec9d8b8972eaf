// Scene "MainMenu": the screens, buttons, slot texts, tooltips, selector, credits scroll and
// preview gladiator that UIMainMenu reads, as the menu's scene file holds them.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the main menu scene in code and wires each object into UIMainMenu and
    /// MainMenuInputManager; several fields take lists whose order and length have to line up with
    /// one another.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            // Runs first so the persistent managers and the prefab database exist before any menu
            // object is made; if GameSettings.Instance is already set, this does nothing, so
            // building the menu again adds no second Managers root.
            Managers.Ensure();
            // The canvas has no parent, so it is a scene root, and every menu screen hangs below
            // it.
            GameObject canvas = Kit.Ui("RootCanvas", null);
            // The campaign screens, from the splash to class choice, are parented to this object;
            // the introduction screen, selector, play message and preview gladiator sit directly
            // on the canvas instead.
            GameObject scroll = Kit.Ui("MenuScroll", canvas);

            // UIMainMenu gets its own root object rather than living under the canvas.
            UIMainMenu menu = Kit.Add<UIMainMenu>("UIMainMenu");
            menu.RootCanvas = canvas;
            menu.MenuScrollObject = scroll;
            menu.ScrollToMainMenuPosition = Vector3.zero;
            // Main menu and credits get separate scroll positions, at the origin and 10 units up.
            menu.ScrollToCreditsPosition = new Vector3(0, 10, 0);
            menu.MusicTrack = Kit.Clip("MainMenuMusic");
            menu.StoryVocalSfx = Kit.Clip("StoryVocal");
            menu.MainMenuSelector = Kit.Ui("Selector", canvas, false);
            menu.PlayGameMessage = Kit.Tmp("PlayGameMessage", canvas, "Get ready...", false).gameObject;
            // The splash is the only screen created active; every other screen passed false here,
            // so only the splash shows at first.
            menu.SplashScreenStuff = Kit.Ui("Splash", scroll);
            Kit.Tmp("PressKey", menu.SplashScreenStuff, "Press Return");

            menu.MainMenuStuff = Kit.Ui("MainMenuScreen", scroll, false);
            // Button order follows the labels, so index 0 is Play and index 4 is Exit.
            menu.ToSelect_MainMenuButtons = Buttons(menu.MainMenuStuff, "Play", "Introduction", "Options", "Credits", "Exit");
            menu.CreditsScreen = Kit.Ui("Credits", scroll, false);
            Kit.Tmp("CreditsText", menu.CreditsScreen, "Credits: the arena's makers");

            menu.GameModeScreen = Kit.Ui("GameModeScreen", scroll, false);
            menu.GameMode_Buttons = Buttons(menu.GameModeScreen, "Campaign", "Tournament");
            menu.TooltipForGamemode = Kit.Tmp("GameModeTooltip", menu.GameModeScreen).gameObject;
            // Two messages for the two game mode buttons, listed in the same order as the buttons.
            menu.TooltipGameModeMessages = new[] { "Campaign: rise from slave to champion", "Tournament: fight wave after wave with a chosen class" };

            menu.ProfileSlotsScreen = Kit.Ui("SaveSlotsScreen", scroll, false);
            menu.SaveSlots_MainMenuButtons = new GameObject[3];
            // Builds three save slots named Slot1 to Slot3; the label is added first, so it is
            // child 0, and the empty state text is child 1.
            for (int i = 0; i < 3; i++)
            {
                menu.SaveSlots_MainMenuButtons[i] = Kit.Ui("Slot" + (i + 1), menu.ProfileSlotsScreen);
                Kit.Tmp("Slot" + (i + 1) + "Label", menu.SaveSlots_MainMenuButtons[i], "Slot " + (i + 1));
                Kit.Tmp("Slot" + (i + 1) + "State", menu.SaveSlots_MainMenuButtons[i]);
            }
            menu.DeleteTextUI = Kit.Tmp("DeleteText", menu.ProfileSlotsScreen).gameObject;
            // A format string with one {0} item, not finished text.
            menu.DeleteSaveMessage = "Press {0} to delete a slot";

            menu.ConfirmDeleteScreen = Kit.Ui("ConfirmDeleteScreen", scroll, false);
            Kit.Tmp("Question", menu.ConfirmDeleteScreen, "Delete this campaign?");
            menu.ConfirmDeleteButtons = Buttons(menu.ConfirmDeleteScreen, "No", "Yes");

            menu.DifficultyScreen = Kit.Ui("DifficultyScreen", scroll, false);
            menu.Difficulty_MainMenuButtons = Buttons(menu.DifficultyScreen, "Easy", "Normal", "Lion");
            menu.TooltipForDifficulty = Kit.Tmp("DifficultyTooltip", menu.DifficultyScreen).gameObject;
            // Three messages for the three difficulty buttons, in button order.
            menu.TooltipDifficultyMessages = new[] { "Easy: forgiving fights", "Normal: the arena as it is", "Lion: three lives, then the slot is lost" };

            menu.RacesScreen = Kit.Ui("RacesScreen", scroll, false);
            menu.Races = Buttons(menu.RacesScreen, "Greek", "African", "Egyptian");
            menu.TooltipForRaces = Kit.Tmp("RaceTooltip", menu.RacesScreen).gameObject;
            // Each race message holds a {0} format item for a number, in the same order as the
            // three race buttons.
            menu.TooltipRaceBonusMessages = new[] { "Greek: +{0}% damage", "African: +{0}% health", "Egyptian: +{0} skill point" };

            menu.ClassesScreen = Kit.Ui("ClassesScreen", scroll, false);
            menu.ClassButtons = Buttons(menu.ClassesScreen, "Murmillo", "Retiarius", "Bestiarius");
            menu.TooltipForClasses = Kit.Tmp("ClassTooltip", menu.ClassesScreen).gameObject;
            menu.TooltipClassesMessages = new[] { "Sword and shield", "Trident and net", "Fights beside his beasts" };

            menu.IntroductionScreen = Kit.Ui("IntroductionScreen", canvas, false);
            menu.IntroductionPagesRoot = Kit.Ui("Pages", menu.IntroductionScreen);
            // The page index uses legacy UI Text, while the other labels use TextMeshPro.
            menu.IntroductionPageIndex = Kit.Text("PageIndex", menu.IntroductionScreen).gameObject;

            // Receives the Skeleton child, not the body that carries AvatarClothesSystem.
            menu.Gladiator = PreviewGladiator(canvas);

            MainMenuInputManager input = Kit.Add<MainMenuInputManager>("MainMenuInputManager");
            // The click eater starts inactive under the canvas.
            input.ClickEater = Kit.Ui("ClickEater", canvas, false);
        }

        /// <summary>
        /// The gladiator shown beside the menu: a skeleton whose parent holds the clothes, with
        /// the slots the starting gear is shown on.
        /// </summary>
        static GameObject PreviewGladiator(GameObject canvas)
        {
            GameObject body = Kit.Obj("PreviewGladiator", canvas);
            // Sets the body's world position to (2.5, -1, 0) after it is parented to the canvas.
            body.transform.position = new Vector3(2.5f, -1f, 0f);
            AvatarClothesSystem clothes = body.AddComponent<AvatarClothesSystem>();
            // Each pair is a slot name and its attachment name. "Shield" and "Weapon" match the
            // slots that Content.Gear gives the round shield and gladius.
            foreach (string[] slot in new[] { new[] { "Shield", "shield/RoundShield" }, new[] { "Weapon", "weapon/Gladius" } })
            {
                AvatarClothesSystem.SlotWithAttachments withAttachments = new AvatarClothesSystem.SlotWithAttachments { Name = slot[0] };
                withAttachments.Attachments.Add(new Spine.Attachment(slot[1]));
                // One zero UV goes in alongside the single attachment.
                withAttachments.UVs.Add(Vector2.zero);
                clothes.Slots.Add(withAttachments);
            }
            // The skeleton is made a child of the body, so the body holding the clothes is its
            // parent.
            GameObject skeleton = Kit.Obj("Skeleton", body);
            skeleton.AddComponent<Spine.Unity.SkeletonAnimation>();
            return skeleton;
        }

        /// <summary>Buttons under a screen, each with its label as child 0, named after it.</summary>
        static GameObject[] Buttons(GameObject screen, params string[] labels)
        {
            GameObject[] buttons = new GameObject[labels.Length];
            // For example, "Play" gives a "PlayButton" object whose only child is a "Play" label;
            // no labels gives an empty array.
            for (int i = 0; i < labels.Length; i++)
            {
                buttons[i] = Kit.Ui(labels[i] + "Button", screen);
                Kit.Tmp(labels[i], buttons[i], labels[i]);
            }
            return buttons;
        }
    }
}
