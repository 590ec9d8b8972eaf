// Scenes "Outro", "GreekOutro", "AfrikanOutro" and "OutroDeath": storyboard pages that UIOutro
// turns, as the outro scene files hold them.
using UnityEngine;

namespace Host
{
    public static class OutroScenes
    {
        public static void Register()
        {
            UnityEngine.Engine.RegisterScene("Outro", () => Build("The emperor frees the champion of Rome.", false, true));
            UnityEngine.Engine.RegisterScene("GreekOutro", () => Build("Greece is conquered; Africa waits.", true, false));
            UnityEngine.Engine.RegisterScene("AfrikanOutro", () => Build("Africa is conquered; Rome waits.", true, false));
            UnityEngine.Engine.RegisterScene("OutroDeath", () => Build("The lion falls in the sand.", false, false));
        }

        static void Build(string story, bool loadVillage, bool finalScore)
        {
            Managers.Ensure();
            VillageScene.UseCampaign();
            GameObject canvas = Kit.Ui("OutroCanvas", null);
            UIOutro outro = canvas.AddComponent<UIOutro>();
            outro.LoadVillageOnEndOfOutro = loadVillage;
            outro.IntroductionScreen = Kit.Ui("Story", canvas, false);
            outro.IntroductionPageIndex = Kit.Text("PageIndex", outro.IntroductionScreen).gameObject;
            outro.IntroductionPagesRoot = Kit.Ui("Pages", outro.IntroductionScreen);
            for (int i = 0; i < 2; i++)
            {
                GameObject page = Kit.Ui("Page" + (i + 1), outro.IntroductionPagesRoot, false);
                UIStoryboardAnimation board = page.AddComponent<UIStoryboardAnimation>();
                board.SharedIntroTextUI = Kit.Tmp("StoryText", page).gameObject;
                GameObject image = Kit.Ui("Image", page);
                board.StoryScaleAnimations = new[] { new UIStoryboardAnimation.StoryboardScaleData { StartScale = 1f, EndScale = 1.2f, Time = 4f, ImageRef = image } };
                board.SubEvents = new[] { new UIStoryboardAnimation.StoryboardSubEventData { TextToShow = i == 0 ? story : "The end.", ThingsToHide = new GameObject[0], ThingsToShow = new GameObject[0] } };
            }
            if (finalScore)
            {
                outro.FinalScoreText = Kit.Tmp("FinalScore", outro.IntroductionScreen).gameObject;
            }
        }
    }
}
