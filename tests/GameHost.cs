using StarTaker;
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game as the example does, on one copy of Assets/ (with the test data in
    /// StreamingAssets/Data) that every test of the process shares, and drives its frames.
    /// </summary>
    internal static class GameHost
    {
        static GameHost()
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "Assets")))
            {
                root = Path.GetDirectoryName(root);
            }
            m_repositoryAssets = Path.Combine(root, "Assets");

            string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Copy(m_repositoryAssets, Path.Combine(folder, "Assets"));
            Copy(Path.Combine(root, "tests", "Data"), Path.Combine(folder, "Assets", "StreamingAssets", "Data"));
            Directory.SetCurrentDirectory(folder);
        }

        public static string Output { get { return m_output.ToString(); } }

        public static GameObject Player { get { return Game.Instance.Scene.GetPlayerGameObject(); } }

        public static string SaveFile { get { return Path.Combine(Application.streamingAssetsPath, "Configuration", "save.json"); } }

        /// <summary>
        /// Starts over from the shipped configuration and save file (or the given save) and runs
        /// the example host for one frame.
        /// </summary>
        public static void Start(string save = null)
        {
            FrameLoop.Reset();
            Copy(Path.Combine(m_repositoryAssets, "StreamingAssets", "Configuration"), Path.GetDirectoryName(SaveFile));
            if (save != null)
            {
                File.WriteAllText(SaveFile, save);
            }
            string screenshots = Path.Combine(Application.streamingAssetsPath, "Screenshots");
            if (Directory.Exists(screenshots))
            {
                Directory.Delete(screenshots, true);
            }

            m_output = new StringWriter();
            Console.SetOut(m_output);
            Console.SetIn(new StringReader("1"));
            Example.Program.Main();
        }

        /// <summary>
        /// Runs frames holding the keys, as the example does for one input line.
        /// </summary>
        public static void Run(int frames, params KeyCode[] keys)
        {
            for (int frame = 0; frame < frames; ++frame)
            {
                Input.SetHeldKeys(keys);
                FrameLoop.RunFrame();
            }
        }

        public static void AssertNear(float expected, float actual)
        {
            Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
        }

        private static void Copy(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        private static readonly string m_repositoryAssets;
        private static StringWriter m_output = new StringWriter();
    }
}
