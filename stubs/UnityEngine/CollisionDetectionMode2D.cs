// Stand-in for the Unity engine: collision detection modes (kept, unused).
namespace UnityEngine
{
    /// <summary>How a body detects collisions (the stand-in always sub-steps).</summary>
    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }
}
