// Stand-in for the Unity engine: the content of a GUI element.
namespace UnityEngine
{
    /// <summary>Content of a GUI element.</summary>
    public class GUIContent
    {
        /// <summary>Empty content.</summary>
        public static GUIContent none { get; } = new GUIContent();
    }
}
