/*
 * Exercises persistence and audio settings: GameSettings writing its options file on first start
 * and repairing hotkeys when it reads them back, the hotkey patch step, AudioManager playing
 * effects, fading music and following volume steps, an achievement unlock reaching
 * SteamAchievements, and AbstractStorage round-tripping a nested object graph. Each test builds
 * its own objects on a freshly reset Engine. The storage classes below are used only as input for
 * the last test.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Declared element type of Sample.Parts, so the round trip has to restore the runtime
        /// subclass rather than this base type.
        /// </summary>
        public class Part : IAbstractStorageDataClass
        {
            [AbstractStorageField] public SoundFxId Sound;
        }

        public class SubPart : Part
        {
            [AbstractStorageField] public AssetId Asset;
        }

        public class Sample : IAbstractStorageDataClass
        {
            [AbstractStorageField] public List<Part> Parts = new List<Part>();
            [AbstractStorageField] public int[] Numbers;
            [AbstractStorageField] public string Name = "default";
            [AbstractStorageField] public SmallUniqueId Id;
            /// <summary>
            /// Has no setter and follows Parts, for example 2 after the test adds two entries.
            /// </summary>
            [AbstractStorageField] public int Count { get { return Parts.Count; } }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a reset Engine and
        /// an empty temporary data directory, and files written by one test do not reach another.
        /// </summary>
        public DataTests()
        {
            Engine.Reset();
            Application.persistentDataPath = Directory.CreateTempSubdirectory("data").FullName;
        }

        [Fact]
        public void S1_SettingsAreWrittenOnFirstStartAndReadBackRepaired()
        {
            GameSettings first = new GameObject("Settings").AddComponent<GameSettings>();
            // Creating the component is enough to write the options file, before any Save call.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "optionSettings.bin")));
            first.Options.MusicVolumeStep = 4;
            // Clearing every hotkey before saving means the bindings asserted on the second
            // instance come from repair on load, not from the file.
            first.Options.Hotkeys.Clear();
            first.Save();

            // A second component reads the file the first one saved, acting as a restart.
            GameSettings second = new GameObject("Settings").AddComponent<GameSettings>();
            // Volume steps are tenths: step 4 reads back as 0.4.
            Assert.Equal(0.4f, second.Options.MusicVolume);
            Assert.Equal(KeyCode.J, second.GetActionKey(HotkeyId.MainActionButton));
            Assert.Equal("Left Shift", second.GetActionKeyText(HotkeyId.FifthActionButton));
            Assert.Equal(HotkeyId.ThirdActionButton, second.GetGamepadHotkeyFromButton(GamepadButtonId.X_or_SQUARE));
        }

        [Fact]
        public void S1_PatchBindsTheEighthActionToQOrElseE()
        {
            GameSettings settings = new GameObject("Settings").AddComponent<GameSettings>();
            settings.Options.Hotkeys.RemoveAll(h => h.ActionId == HotkeyId.EighthActionButton);
            // With the eighth action missing and Q unused, the patch binds it to Q.
            settings.VerifyKeysForPatch();
            Assert.Equal(KeyCode.Q, settings.GetActionKey(HotkeyId.EighthActionButton));

            settings.Options.Hotkeys.RemoveAll(h => h.ActionId == HotkeyId.EighthActionButton);
            // Q is now taken as the first hotkey's secondary key, so the patch falls back to E.
            settings.Options.Hotkeys[0].SecondaryKey = KeyCode.Q;
            settings.VerifyKeysForPatch();
            Assert.Equal(KeyCode.E, settings.GetActionKey(HotkeyId.EighthActionButton));
        }

        [Fact]
        public void A1_SfxMusicFadeAndVolumesFromSettings()
        {
            GameSettings settings = new GameObject("Settings").AddComponent<GameSettings>();
            GameObject go = new GameObject("Audio");
            AudioManager audio = go.AddComponent<AudioManager>();
            audio.OneOffSource = go.AddComponent<AudioSource>();
            audio.OneOffSourceForCrowds = go.AddComponent<AudioSource>();
            audio.FootstepsSource = go.AddComponent<AudioSource>();
            audio.MusicSource = go.AddComponent<AudioSource>();
            // Crowd effects play at the sound volume times this factor, as the worked case at the
            // end of the test shows.
            audio.CrowdSourceVolumeAdjust = 0.5f;
            AudioClip accept = new AudioClip();
            audio.UISelectAcceptClip = new[] { accept };
            audio.PlaySfx(SoundFxId.UISelectorAccept);
            Assert.Equal(new[] { accept }, audio.OneOffSource.oneShots);

            AudioClip song = new AudioClip();
            // A clip is already loaded, so PlayMusic has a current clip to fade from before
            // switching.
            audio.MusicSource.clip = new AudioClip();
            audio.PlayMusic(song, 0f, true);
            // About 30 frames in, the volume is expected near the middle of the fade, between 0.4
            // and 0.6.
            RunSeconds(0.5f);
            Assert.InRange(audio.MusicSource.volume, 0.4f, 0.6f);
            // After about 1.1 seconds the new clip is in place, playing and looping, and one more
            // second brings it to full volume.
            RunSeconds(0.6f);
            Assert.Same(song, audio.MusicSource.clip);
            Assert.True(audio.MusicSource.isPlaying && audio.MusicSource.loop);
            RunSeconds(1f);
            Assert.Equal(1f, audio.MusicSource.volume);

            settings.Options.MusicVolumeStep = 5;
            settings.Options.SoundVolumeStep = 2;
            // RunSeconds(1/60) runs exactly one frame, which is enough for the sources to pick up
            // the new steps: music 5 → 0.5, sound 2 → 0.2, crowd 0.2 × 0.5 = 0.1.
            RunSeconds(1f / 60f);
            Assert.Equal(0.5f, audio.MusicSource.volume);
            Assert.Equal(0.2f, audio.OneOffSource.volume);
            Assert.Equal(0.1f, audio.OneOffSourceForCrowds.volume);
        }

        [Fact]
        public void X1_UnlockAchievementReachesSteam()
        {
            SteamAchievements steam = new GameObject("Steam").AddComponent<SteamAchievements>();
            AchievementManager achievements = new GameObject("Achievements").AddComponent<AchievementManager>();
            achievements.UnlockAchievement(Achievement.DEATHPIT_ACH);
            Assert.Contains(Achievement.DEATHPIT_ACH, steam.Unlocked);
        }

        /// <summary>
        /// Steps the engine in fixed 1/60 s frames while the accumulated time is below seconds, so
        /// the frame count is about seconds × 60.
        /// </summary>
        static void RunSeconds(float seconds)
        {
            for (float t = 0; t < seconds; t += 1f / 60f)
            {
                Engine.RunFrame(1f / 60f);
            }
        }

        [Fact]
        public void AbstractStorageRoundTripsTheRuntimeTypesAndWritesEnumsByName()
        {
            // Name is set to null over its "default" initializer, so the loaded object must keep
            // the null rather than the initial value.
            Sample sample = new Sample { Numbers = new[] { 1, 2 }, Name = null, Id = new SmallUniqueId(7) };
            sample.Parts.Add(new SubPart { Sound = SoundFxId.UIError, Asset = new AssetId(42) });
            // A null list element has to come back as null in the same position.
            sample.Parts.Add(null);
            string path = Path.Combine(Application.persistentDataPath, "sample.bin");
            new AbstractStorage(sample).Save(path);
            byte[] bytes = File.ReadAllBytes(path);

            // Load takes the raw bytes and returns an object; the as cast gives null if the loaded
            // object is not a Sample.
            Sample loaded = AbstractStorage.Load(bytes) as Sample;
            SubPart part = Assert.IsType<SubPart>(loaded.Parts[0]);
            Assert.Equal(SoundFxId.UIError, part.Sound);
            Assert.Equal(42, part.Asset.Id);
            Assert.Null(loaded.Parts[1]);
            Assert.Equal(new[] { 1, 2 }, loaded.Numbers);
            Assert.Null(loaded.Name);
            Assert.Equal(7u, loaded.Id.Id);
            // Enum fields are stored by name, so the text "UIError" appears in the UTF-8 view of
            // the file.
            Assert.Contains("UIError", Encoding.UTF8.GetString(bytes));
        }
    }
}
