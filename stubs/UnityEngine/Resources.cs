// Stand-in for the Unity engine: loads sprites from PNG files under Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads assets from Assets/Resources.</summary>
    public static class Resources
    {
        /// <summary>For Sprite: a sprite for each PNG under Assets/Resources/path (named after the file); else empty.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", path);
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(folder))
            {
                return new T[0];
            }
            string[] files = Directory.GetFiles(folder, "*.png", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            List<Sprite> sprites = new List<Sprite>();
            foreach (string file in files)
            {
                string spriteName = Path.GetFileNameWithoutExtension(file);
                Texture2D texture = new Texture2D(0, 0);
                texture.name = spriteName;
                texture.LoadImage(File.ReadAllBytes(file));
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f), 100f);
                sprite.name = spriteName;
                sprites.Add(sprite);
            }
            return (T[])(object)sprites.ToArray();
        }
    }
}
