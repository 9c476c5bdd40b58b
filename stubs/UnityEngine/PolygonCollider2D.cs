// Stand-in for the Unity engine: a polygon collider (may be non-convex).
namespace UnityEngine
{
    /// <summary>A polygon (possibly non-convex) given by points relative to the object's position.</summary>
    public class PolygonCollider2D : Collider2D
    {
        /// <summary>The corners, relative to the object's position.</summary>
        public Vector2[] points { get; set; } = new Vector2[0];

        /// <summary>The polygon in world space, moved by (dx, dy).</summary>
        internal override Shape2D Shape(double dx, double dy)
        {
            Vector3 p = transform.position;
            return Shape2D.Polygon(points, p.x + dx, p.y + dy);
        }
    }
}
