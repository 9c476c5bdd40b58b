// Stand-in for the Unity engine: the result of a line cast.
namespace UnityEngine
{
    /// <summary>What a line cast hit; false when it hit nothing.</summary>
    public struct RaycastHit2D
    {
        /// <summary>Creates a hit on a collider.</summary>
        internal RaycastHit2D(Collider2D collider)
        {
            this.collider = collider;
        }

        /// <summary>The collider hit, or null.</summary>
        public Collider2D collider { get; }

        /// <summary>The hit collider's transform, or null.</summary>
        public Transform transform => collider != null ? collider.transform : null;

        /// <summary>True when something was hit.</summary>
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
