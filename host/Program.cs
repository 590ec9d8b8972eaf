// The start: a console program that does the Unity player's part for the game's scripts.
using System;
using System.Linq;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Arguments: --data DIR sets the data folder (default data), the first other word is the
        /// scene and any later word becomes Runner.SceneArgument, the last one winning; for example
        /// Village GeneralStore --data save loads Village with GeneralStore as its argument and
        /// data under save.
        /// </summary>
        public static int Main(string[] args)
        {
            string scene = null;
            string dataDir = "data";
            for (int i = 0; i < args.Length; i++)
            {
                // A trailing --data with no folder after it is not skipped: it is taken as the
                // scene or the scene argument.
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataDir = args[++i];
                }
                else if (scene == null)
                {
                    scene = args[i];
                }
                else
                {
                    Runner.SceneArgument = args[i];
                }
            }
            Scenes.Register();
            string known = string.Join(", ", UnityEngine.Engine.SceneNames.OrderBy(n => n));
            if (scene == null || !UnityEngine.Engine.SceneNames.Contains(scene))
            {
                Console.WriteLine((scene == null ? "No scene given." : "Unknown scene '" + scene + "'.") + " Scenes: " + (known.Length == 0 ? "(none yet)" : known));
                Console.WriteLine("Usage: dotnet run --project host -- SCENE [ARGUMENT] [--data DIR]");
                // A missing or unknown scene exits with 1 after listing the registered names,
                // sorted.
                return 1;
            }
            Runner runner = new Runner(dataDir);
            runner.Start(scene);
            Console.Write(runner.Screen());
            string line;
            // Each input line is one command followed by a fresh screen; the loop ends on quit or
            // end of input, and the program then returns 0.
            while (!runner.Quit && (line = Console.ReadLine()) != null)
            {
                string error = runner.Do(line);
                if (error != null)
                {
                    Console.WriteLine(error);
                }
                Console.Write(runner.Screen());
            }
            return 0;
        }
    }
}
