// Stand-in for the Unity engine: makes an object's colliders one-way platforms.
namespace UnityEngine
{
    /// <summary>With useOneWay, the object's usedByEffector colliders stop only bodies falling from above.</summary>
    public class PlatformEffector2D : Behaviour
    {
        /// <summary>Whether the platform is one-way (true by default).</summary>
        public bool useOneWay { get; set; } = true;
    }
}
