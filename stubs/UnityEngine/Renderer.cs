// Stand-in for the Unity engine: the base of renderers (nothing is drawn).
namespace UnityEngine
{
    /// <summary>Something that would be drawn.</summary>
    public class Renderer : Component
    {
        /// <summary>Whether it would be drawn (true by default).</summary>
        public bool enabled { get; set; } = true;
    }
}
