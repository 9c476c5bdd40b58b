// Stand-in for the Unity engine: immediate-mode GUI, printed as "[Screen]" lines.
using System;

namespace UnityEngine
{
    /// <summary>GUI drawing; each call prints one line naming what it draws.</summary>
    public static class GUI
    {
        /// <summary>Tint of boxes (white by default).</summary>
        public static Color backgroundColor { get; set; } = Color.white;

        /// <summary>Prints "[Screen] Box (x, y, w, h) RGBA(...)" with the background colour.</summary>
        public static void Box(Rect position, GUIContent content)
        {
            Console.WriteLine("[Screen] Box " + position + " " + backgroundColor);
        }

        /// <summary>Prints "[Screen] DrawTexture name (x, y, w, h)" ("none" for no texture).</summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            string textureName = (object)image == null ? "none" : image.name;
            Console.WriteLine("[Screen] DrawTexture " + textureName + " " + position);
        }
    }
}
