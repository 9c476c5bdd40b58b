using StarTaker;
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays Unity's part for the game's scene: makes the scene's root objects, then runs one frame
    /// for each line of standard input, holding the keys that the line names. A leading number N
    /// repeats the line for N frames; an empty line holds no key.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            new GameObject("Scene");
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            new GameObject("Game").AddComponent<Game>();

            int frame = 0;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int frames = 1;
                bool repeated = words.Length > 0 && int.TryParse(words[0], out frames);
                if (!repeated)
                {
                    frames = 1;
                }
                KeyCode[] keys = words.Skip(repeated ? 1 : 0).Select(word => Enum.Parse<KeyCode>(word)).ToArray();

                for (int i = 0; i < frames; ++i)
                {
                    Input.SetHeldKeys(keys);
                    FrameLoop.RunFrame();
                    ++frame;
                    Console.WriteLine("frame {0} level {1} player {2} {3} mode {4}", frame, Game.Instance.Map.Name,
                        (Vector2)Game.Instance.Scene.GetPlayerGameObject().transform.position, Game.Instance.Player.State, Game.Instance.Input.Mode);
                }
            }
        }
    }
}
