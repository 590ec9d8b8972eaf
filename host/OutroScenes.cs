// Scenes "Intro", "Outro", "GreekOutro", "AfrikanOutro" and "OutroDeath": storyboard pages that
// UIOutro turns, as the intro and outro scene files hold them.
using UnityEngine;

namespace Host
{
    public static class OutroScenes
    {
        /// <summary>
        /// Each scene's lambda builds fresh pages on every load. Only Intro passes intro true, only
        /// Outro asks for the final score, and only the two conquest outros load the village when
        /// the pages end.
        /// </summary>
        public static void Register()
        {
            UnityEngine.Engine.RegisterScene("Intro", () => Build(new[] { "A slave is sold to the arena.", "Win the crowd, and win your freedom." }, false, false, true));
            UnityEngine.Engine.RegisterScene("Outro", () => Build(new[] { "The emperor frees the champion of Rome.", "The end." }, false, true));
            UnityEngine.Engine.RegisterScene("GreekOutro", () => Build(new[] { "Greece is conquered; Africa waits.", "The end." }, true, false));
            UnityEngine.Engine.RegisterScene("AfrikanOutro", () => Build(new[] { "Africa is conquered; Rome waits.", "The end." }, true, false));
            UnityEngine.Engine.RegisterScene("OutroDeath", () => Build(new[] { "The lion falls in the sand.", "The end." }, false, false));
        }

        /// <summary>
        /// One storyboard page is made per string in story, in order; the three flags come from
        /// Register and set the UIOutro's village load, intro flag and score text.
        /// </summary>
        static void Build(string[] story, bool loadVillage, bool finalScore, bool intro = false)
        {
            // Started on its own (before any manager), an outro plays the first used slot and the
            // intro ends in the menu.
            bool first = GameSettings.Instance == null;
            // The check on GameSettings.Instance has to come before this call so that it still
            // reflects the state at the scene's start.
            Managers.Ensure();
            if (first)
            {
                VillageScene.UseCampaign();
                UIMainMenu.IsPlayingIntroFromMainMenu = intro;
            }
            GameObject canvas = Kit.Ui("OutroCanvas", null);
            UIOutro outro = canvas.AddComponent<UIOutro>();
            outro.LoadVillageOnEndOfOutro = loadVillage;
            outro.IsIntro = intro;
            outro.IntroductionScreen = Kit.Ui("Story", canvas, false);
            outro.IntroductionPageIndex = Kit.Text("PageIndex", outro.IntroductionScreen).gameObject;
            outro.IntroductionPagesRoot = Kit.Ui("Pages", outro.IntroductionScreen);
            for (int i = 0; i < story.Length; i++)
            {
                // Page names count from one, so a two-line story yields Page1 and Page2 under the
                // pages root.
                GameObject page = Kit.Ui("Page" + (i + 1), outro.IntroductionPagesRoot, false);
                UIStoryboardAnimation board = page.AddComponent<UIStoryboardAnimation>();
                board.SharedIntroTextUI = Kit.Tmp("StoryText", page).gameObject;
                GameObject image = Kit.Ui("Image", page);
                // Every page gets one scale animation on its image, from 1 to 1.2 with a Time of
                // 4.
                board.StoryScaleAnimations = new[] { new UIStoryboardAnimation.StoryboardScaleData { StartScale = 1f, EndScale = 1.2f, Time = 4f, ImageRef = image } };
                // Each page has a single sub-event carrying its line of text; the hide and show
                // lists are empty arrays, not null.
                board.SubEvents = new[] { new UIStoryboardAnimation.StoryboardSubEventData { TextToShow = story[i], ThingsToHide = new GameObject[0], ThingsToShow = new GameObject[0] } };
            }
            if (finalScore)
            {
                outro.FinalScoreText = Kit.Tmp("FinalScore", outro.IntroductionScreen).gameObject;
            }
        }
    }
}
