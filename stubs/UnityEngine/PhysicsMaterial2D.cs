// Stand-in for the Unity engine: a physics material (kept, unused).
namespace UnityEngine
{
    /// <summary>Surface settings (kept, unused).</summary>
    public class PhysicsMaterial2D
    {
        /// <summary>Friction (unused).</summary>
        public float friction { get; set; }

        /// <summary>Bounciness (unused).</summary>
        public float bounciness { get; set; }
    }
}
