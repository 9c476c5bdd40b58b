using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// The collision shape of a tile, in tiles: a rectangle's top-left corner with Y negated, or a
    /// polygon's points with Y downwards.
    /// </summary>
    public class TileCollider
    {
        public enum ColliderType
        {
            Rectangle,
            Polygon
        }

        public enum ColliderTriggerType
        {
            Ladder
        }

        public ColliderType Type { get; internal set; }
        public float X { get; internal set; }
        public float Y { get; internal set; }
        public float Width { get; internal set; }
        public float Height { get; internal set; }
        public List<Vector2> Points { get; internal set; }

        /// <summary>
        /// The shape's own properties, such as trigger_type.
        /// </summary>
        public Dictionary<string, string> Properties { get; internal set; }
    }
}
