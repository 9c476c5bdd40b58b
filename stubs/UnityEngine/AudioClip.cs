// Stand-in for the Unity engine: a sound clip (never heard).
namespace UnityEngine
{
    /// <summary>A sound clip, named after its file.</summary>
    public class AudioClip : Object
    {
        /// <summary>Creates a clip with a name.</summary>
        internal AudioClip(string clipName)
        {
            name = clipName;
        }
    }
}
