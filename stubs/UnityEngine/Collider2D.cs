// Stand-in for the Unity engine: the base of 2D colliders.
namespace UnityEngine
{
    /// <summary>A 2D shape that stops bodies, or a trigger that reports overlaps.</summary>
    public abstract class Collider2D : Behaviour
    {
        /// <summary>Whether the collider only reports overlaps instead of stopping bodies.</summary>
        public bool isTrigger { get; set; }

        /// <summary>Whether the object's PlatformEffector2D applies to this collider.</summary>
        public bool usedByEffector { get; set; }

        /// <summary>Surface settings (kept, unused).</summary>
        public PhysicsMaterial2D sharedMaterial { get; set; }

        /// <summary>True when both are enabled on live objects and their shapes overlap or lie within the skin.</summary>
        public bool IsTouching(Collider2D other)
        {
            return (object)other != null && IsActive && other.IsActive
                && !ReferenceEquals(this, other) && Shape().Touches(other.Shape(), Physics2D.c_touchSkin);
        }

        /// <summary>Enabled and on a live object.</summary>
        internal bool IsActive => enabled && IsLive;

        /// <summary>True when this collider is a one-way platform.</summary>
        internal bool IsOneWay
        {
            get
            {
                if (!usedByEffector)
                {
                    return false;
                }
                PlatformEffector2D effector = GetComponent<PlatformEffector2D>();
                return (object)effector != null && effector.enabled && effector.useOneWay;
            }
        }

        /// <summary>The world shape now.</summary>
        internal Shape2D Shape() => Shape(0.0, 0.0);

        /// <summary>The world shape if the object were moved by (dx, dy).</summary>
        internal abstract Shape2D Shape(double dx, double dy);
    }
}
