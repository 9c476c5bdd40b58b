// Stand-in for the Unity engine: the screen size.
namespace UnityEngine
{
    /// <summary>Screen size (nothing is shown).</summary>
    public static class Screen
    {
        /// <summary>Width in pixels (800 by default).</summary>
        public static int width { get; private set; } = 800;

        /// <summary>Height in pixels (600 by default).</summary>
        public static int height { get; private set; } = 600;

        /// <summary>Sets the screen size.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
