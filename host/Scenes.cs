// The scenes the host can load: each builds what the game's scene file would hold.
namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            UnityEngine.Engine.RegisterScene("Village", VillageScene.Build);
            ArenaScene.Register();
            UnityEngine.Engine.RegisterScene("MainMenu", MainMenuScene.Build);
            OutroScenes.Register();
            TournamentScene.Register();
            MultiplayerScene.Register();
        }
    }
}
