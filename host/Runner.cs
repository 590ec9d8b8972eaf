// Runs the game's frames at a fixed step, turns typed words into keys, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public class Runner
    {
        /// <summary>
        /// One frame is a sixtieth of a second; Wait turns seconds into whole frames with it.
        /// </summary>
        public const float FrameStep = 1f / 60f;

        /// <summary>
        /// Set by the typed word quit or copied from Engine.QuitRequested after frames run; Program
        /// stops reading lines once it is true.
        /// </summary>
        public bool Quit { get; private set; }

        /// <summary>The word after the scene's name (the building in range for Village).</summary>
        public static string SceneArgument;

        public Runner(string dataDir)
        {
            // The data folder is made if missing, and Application.persistentDataPath gets its full
            // path rather than the relative one given.
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = Path.GetFullPath(dataDir);
        }

        /// <summary>Loads the scene and runs its first frame, so every Start has run.</summary>
        public void Start(string scene)
        {
            Scenes.Register();
            Engine.Reset();
            Engine.LoadScene(scene);
            Frames(1);
        }

        public void Frames(int count)
        {
            // Stops early once the engine requests a quit, then mirrors that flag into Quit so the
            // command loop ends too.
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                Engine.RunFrame(FrameStep);
            }
            Quit = Engine.QuitRequested;
        }

        public void Wait(float seconds)
        {
            // Rounds to the nearest frame count: wait 0.5 gives 30 frames, while wait 0.005 gives
            // 0.3 and runs none.
            Frames((int)Math.Round(seconds / FrameStep));
        }

        /// <summary>Carries out one typed line; returns a message when a word is not understood.</summary>
        public string Do(string line)
        {
            // Words split on spaces and tabs with empty pieces dropped; a blank line does nothing
            // and returns null.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Words act left to right and each key word runs its own frame, so J J presses twice
            // over two frames; a quit word stops the rest.
            for (int i = 0; i < words.Length && !Quit; i++)
            {
                string word = words[i];
                KeyCode key;
                float number;
                if (word == "quit")
                {
                    Quit = true;
                }
                else if (word == "wait" && i + 1 < words.Length && float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    // Consumes the number; a wait without a parseable number falls through to the
                    // later checks instead.
                    i++;
                    Wait(number);
                }
                else if ((word == "hold" || word == "release") && i + 1 < words.Length && Enum.TryParse(words[i + 1], out key))
                {
                    i++;
                    if (word == "hold")
                    {
                        Input.Hold(key);
                    }
                    else
                    {
                        Input.Release(key);
                    }
                    // One frame runs after each hold or release so the scripts see the change
                    // before the next word.
                    Frames(1);
                }
                else if (word == "axis" && i + 2 < words.Length && float.TryParse(words[i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    // axis NAME VALUE takes two words; without a valid number after the name it
                    // falls through to the later checks.
                    Input.SetAxis(words[i + 1], number);
                    i += 2;
                    Frames(1);
                }
                else if (word == "near" && VillageActionsManager.Instance != null)
                {
                    // The avatar's walk: in range of the named building, or of none.
                    string name = i + 1 < words.Length ? words[i + 1] : null;
                    // Finds the first VillageBuilding under any root whose name equals the next
                    // word; with no match, or no next word, the range is cleared and that word is
                    // left to be read as a command of its own, so near Foo reports Foo as not
                    // understood.
                    VillageBuilding building = Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<VillageBuilding>()).FirstOrDefault(b => b.name == name);
                    i += building != null ? 1 : 0;
                    VillageActionsManager.Instance.BuildingInShopingRange = building;
                    Frames(1);
                }
                else if (word == "pad")
                {
                    // Only names a joystick; no frame runs for it.
                    Input.SetJoystickNames("Pad");
                }
                else if (Enum.TryParse(word, out key) && !int.TryParse(word, out _))
                {
                    // Plain numbers are turned away above because Enum.TryParse would accept them
                    // as KeyCode values; named keys are pressed and one frame runs.
                    Input.Press(key);
                    Frames(1);
                }
                else
                {
                    // Stops at the first unknown word: earlier words have already acted, later
                    // ones are dropped.
                    return "Not understood: '" + word + "' (keys: Return, J, DownArrow, JoystickButton0 …; hold KEY, release KEY, axis NAME VALUE, pad, near BUILDING, wait SECONDS, quit)";
                }
            }
            return null;
        }

        /// <summary>
        /// The scene's name, the log since the last print, the active texts, the screen's bars that
        /// are not full, the creatures, the camera and parallax layers, the music playing and the
        /// sounds played since the last print.
        /// </summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            // Music lines are gathered apart and appended after every root's texts, bars,
            // creatures and views.
            StringBuilder music = new StringBuilder();
            List<string> sounds = new List<string>();
            screen.AppendLine("== " + Engine.ActiveScene + " (t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + ")");
            foreach (string log in Engine.TakeLog())
            {
                screen.AppendLine("  log: " + log);
            }
            foreach (GameObject root in Engine.RootObjects)
            {
                foreach (UnityEngine.UI.Text text in root.GetComponentsInChildren<UnityEngine.UI.Text>())
                {
                    AddText(screen, text, text.text);
                }
                foreach (TMPro.TextMeshProUGUI text in root.GetComponentsInChildren<TMPro.TextMeshProUGUI>())
                {
                    AddText(screen, text, text.text);
                }
                foreach (UnityEngine.UI.Image bar in root.GetComponentsInChildren<UnityEngine.UI.Image>())
                {
                    // A bar shows only when active, less than full and outside any Creature, whose
                    // health the creature line gives; a fillAmount of 0.25 prints as 25%.
                    if (bar.isActiveAndEnabled && bar.fillAmount < 1f && bar.GetComponentInParent<AlsaRa.Server.Creature>() == null)
                    {
                        screen.AppendLine("  [" + bar.name + "] " + (bar.fillAmount * 100f).ToString("F0", CultureInfo.InvariantCulture) + "%");
                    }
                }
                foreach (AlsaRa.Server.Creature creature in root.GetComponentsInChildren<AlsaRa.Server.Creature>())
                {
                    screen.AppendLine("  (" + creature.name + ") at " + creature.Position + ", health " + creature.Attributes.Health.ToString("F0", CultureInfo.InvariantCulture) + "/" + creature.Attributes.MaxHealth.ToString("F0", CultureInfo.InvariantCulture) + ", " + creature.State);
                }
                foreach (Behaviour view in root.GetComponentsInChildren<Behaviour>())
                {
                    if (view is Camera || view is ParallaxEffect || view is ParallaxEffect2)
                    {
                        // Positions are cast to Vector2, dropping z.
                        screen.AppendLine("  " + (view is Camera ? "camera " : "layer ") + view.name + " at " + (Vector2)view.transform.position);
                    }
                }
                // Sources are searched including inactive ones; one-shots are read then cleared,
                // so each sound shows in a single print.
                foreach (AudioSource source in root.GetComponentsInChildren<AudioSource>(true))
                {
                    if (source.isPlaying)
                    {
                        music.AppendLine("  music: " + source.clip.name + ", volume " + source.volume.ToString("F2", CultureInfo.InvariantCulture) + (source.loop ? ", loop" : ""));
                    }
                    sounds.AddRange(source.oneShots.ConvertAll(c => c.name));
                    source.oneShots.Clear();
                }
            }
            screen.Append(music);
            if (sounds.Count > 0)
            {
                screen.AppendLine("  sounds: " + string.Join(", ", sounds));
            }
            // The selected button is shown only while it is active in the hierarchy.
            if (SelectorManager.Instance != null && SelectorManager.Instance.SelectedButtonForSelector != null && SelectorManager.Instance.SelectedButtonForSelector.activeInHierarchy)
            {
                screen.AppendLine("  selected: " + SelectorManager.Instance.SelectedButtonForSelector.name);
            }
            return screen.ToString();
        }

        private static void AddText(StringBuilder screen, Behaviour ui, string text)
        {
            if (ui.isActiveAndEnabled && !string.IsNullOrEmpty(text))
            {
                // Carriage returns are dropped and newlines become slashes so each text stays on
                // one line: A\r\nB prints as A / B.
                screen.AppendLine("  [" + ui.name + "] " + text.Replace("\r", "").Replace("\n", " / "));
            }
        }
    }
}
