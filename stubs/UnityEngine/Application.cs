// Stand-in for the Unity engine: data paths and screenshots (blank, nothing is rendered).
using System.IO;

namespace UnityEngine
{
    /// <summary>Application paths and screenshots.</summary>
    public static class Application
    {
        /// <summary>The current directory's "Assets" folder.</summary>
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        /// <summary>dataPath/StreamingAssets.</summary>
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>Writes a blank (opaque black) PNG of the screen's size to the path.</summary>
        public static void CaptureScreenshot(string path)
        {
            File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
        }
    }
}
