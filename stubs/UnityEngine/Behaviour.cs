// Stand-in for the Unity engine: a component that can be enabled or disabled.
namespace UnityEngine
{
    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        /// <summary>Whether the behaviour is enabled (true by default).</summary>
        public bool enabled { get; set; } = true;
    }
}
