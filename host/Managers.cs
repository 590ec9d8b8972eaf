// The game's managers, made once and kept across scene loads, as the game's first scene would
// hold them.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the persistent manager objects, the prefab database and the campaign data once per
    /// run.
    /// </summary>
    public static class Managers
    {
        public static void Ensure()
        {
            // Everything below is built only while GameSettings.Instance is null; once it reports
            // an instance, later calls return at once.
            if (GameSettings.Instance != null)
            {
                return;
            }

            GameObject root = Kit.Obj("Managers");
            // Unity keeps a root and all its children across scene loads, so every manager created
            // under root here persists.
            Object.DontDestroyOnLoad(root);
            Kit.Add<GameSettings>("GameSettings", root);

            AudioManager audio = Kit.Add<AudioManager>("AudioManager", root);
            // All five audio sources sit on the AudioManager's own object; the thunderbolt list
            // holds just one.
            audio.OneOffSource = audio.gameObject.AddComponent<AudioSource>();
            audio.OneOffSourceForCrowds = audio.gameObject.AddComponent<AudioSource>();
            audio.FootstepsSource = audio.gameObject.AddComponent<AudioSource>();
            audio.MusicSource = audio.gameObject.AddComponent<AudioSource>();
            audio.ThunderBoltSfxSources = new[] { audio.gameObject.AddComponent<AudioSource>() };
            audio.UISelectorMoveClip = new[] { Kit.Clip("UISelectorMove") };
            audio.UISelectAcceptClip = new[] { Kit.Clip("UISelectorAccept") };
            audio.UIErrorClip = new[] { Kit.Clip("UIError") };
            audio.CrowdSourceVolumeAdjust = 1f;

            Kit.Add<SteamManager>("SteamManager", root);
            Kit.Add<RichPresenceManager>("RichPresenceManager", root);
            Kit.Add<SteamAchievements>("SteamAchievements", root);
            Kit.Add<AchievementManager>("AchievementManager", root);
            Kit.Add<KeyboardInputManager>("KeyboardInputManager", root);
            Kit.Add<SelectorManager>("SelectorManager", root);
            GamepadManager pads = Kit.Add<GamepadManager>("GamepadManager", root);
            // A single generic gamepad, parented to the GamepadManager object.
            pads.AvailableGamepads = new GamepadInput[] { Kit.Add<GenericGamepadInput>("Gamepad1", pads.gameObject) };
            Kit.Add<UIScreenFader>("UIScreenFader", root);
            Kit.Add<GameSceneManager>("GameSceneManager", root);

            // The canvas sits under root, so the fade, options and tutorials persist with the
            // managers.
            GameObject canvas = Kit.Ui("ManagersCanvas", root);
            UIBlackFade blackFade = canvas.AddComponent<UIBlackFade>();
            blackFade.BlackImage = Kit.Ui("BlackFade", canvas, false).AddComponent<Image>();
            // The fade image starts inactive and fully transparent black, with alpha 0.
            blackFade.BlackImage.color = new Color(0, 0, 0, 0);

            OptionsManager options = canvas.AddComponent<OptionsManager>();
            options.OptionsRoot = Kit.Ui("Options", canvas, false);
            Kit.Text("OptionsTitle", options.OptionsRoot, "Options");

            TutorialManager tutorials = canvas.AddComponent<TutorialManager>();
            // Makes one inactive tutorial object per TutorialId, named after the value, in
            // Enum.GetValues order (sorted by underlying value); array index i matches the i-th
            // value, which equals the enum's number only when values run from 0 without gaps.
            System.Array ids = System.Enum.GetValues(typeof(TutorialId));
            tutorials.FullscreenTutorials = new GameObject[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                tutorials.FullscreenTutorials[i] = Kit.Ui(ids.GetValue(i).ToString(), canvas, false);
                Kit.Text("Text", tutorials.FullscreenTutorials[i], "Tutorial: " + ids.GetValue(i));
            }

            GameDataManager data = Kit.Add<GameDataManager>("GameDataManager", root);
            // One call builds and registers every prefab the content defines; it runs before the
            // battle generator gets its chapters and tournament match.
            data.PrefabDatabaseRef = Content.Database();
            Kit.Add<PlayerProfile>("PlayerProfile", root);
            ArenaBattleGenerator battles = Kit.Add<ArenaBattleGenerator>("ArenaBattleGenerator", root);
            // Three chapters built from the PlayerProfile.MatchId values, in enum order.
            battles.Chapters = Content.Chapters();
            battles.ColosseumTournamentMatchData = Content.TournamentMatch();
        }
    }
}
