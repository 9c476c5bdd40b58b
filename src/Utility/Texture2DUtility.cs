using System.IO;
using UnityEngine;

namespace StarTaker.Utility
{
    /// <summary>
    /// Loads textures from image files outside of Unity's asset database.
    /// </summary>
    public static class Texture2DUtility
    {
        /// <summary>
        /// A texture loaded from the image file at the path, named after the file.
        /// </summary>
        public static Texture2D LoadTexture(string path)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            texture.name = Path.GetFileNameWithoutExtension(path);
            return texture;
        }
    }
}
