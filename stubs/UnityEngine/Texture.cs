// Stand-in for the Unity engine: the base of textures.
namespace UnityEngine
{
    /// <summary>A texture's size.</summary>
    public class Texture : Object
    {
        /// <summary>Width in pixels.</summary>
        public int width { get; protected set; }

        /// <summary>Height in pixels.</summary>
        public int height { get; protected set; }
    }
}
