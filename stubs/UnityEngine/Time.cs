// Stand-in for the Unity engine: the fixed frame time.
namespace UnityEngine
{
    /// <summary>Frame timing: every frame lasts 0.02 seconds.</summary>
    public static class Time
    {
        /// <summary>Length of a frame (and of the physics step) in seconds.</summary>
        internal const float c_step = 0.02f;

        /// <summary>Seconds per frame: always 0.02.</summary>
        public static float deltaTime => c_step;
    }
}
