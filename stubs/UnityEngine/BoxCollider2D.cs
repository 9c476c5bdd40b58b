// Stand-in for the Unity engine: an axis-aligned box collider.
using System;

namespace UnityEngine
{
    /// <summary>An axis-aligned box centred at the object's position plus offset.</summary>
    public class BoxCollider2D : Collider2D
    {
        /// <summary>Centre relative to the object's position.</summary>
        public Vector2 offset { get; set; }

        /// <summary>Width and height (1, 1 by default).</summary>
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>The box in world space, moved by (dx, dy).</summary>
        internal override Shape2D Shape(double dx, double dy)
        {
            Vector3 p = transform.position;
            return Shape2D.Box((double)p.x + offset.x + dx, (double)p.y + offset.y + dy,
                Math.Abs((double)size.x) / 2.0, Math.Abs((double)size.y) / 2.0);
        }
    }
}
