// Stand-in for the Unity engine: a moving body, moved by Physics2D's step.
namespace UnityEngine
{
    /// <summary>A body moved each frame by gravity and its velocity, stopped by colliders.</summary>
    public class Rigidbody2D : Component
    {
        /// <summary>Velocity in units per second.</summary>
        public Vector2 velocity { get; set; }

        /// <summary>Mass (1 by default).</summary>
        public float mass { get; set; } = 1f;

        /// <summary>Linear drag (kept, unused).</summary>
        public float drag { get; set; }

        /// <summary>Angular drag (kept, unused).</summary>
        public float angularDrag { get; set; }

        /// <summary>Gravity multiplier (1 by default).</summary>
        public float gravityScale { get; set; } = 1f;

        /// <summary>Collision detection mode (kept, unused).</summary>
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        /// <summary>Whether rotation is frozen (kept; nothing rotates).</summary>
        public bool freezeRotation { get; set; }

        /// <summary>Applies a force over one step: velocity += force / mass × 0.02.</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.c_step;
        }
    }
}
