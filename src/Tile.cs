using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A tile of a map at its place in world units, with the data of its tileset tile.
    /// </summary>
    public class Tile
    {
        public float X { get; private set; }
        public float Y { get; private set; }
        public Sprite Sprite { get; internal set; }

        /// <summary>
        /// The tile's animation; null when it has none.
        /// </summary>
        public List<AnimationFrame> AnimationFrames { get; internal set; }

        /// <summary>
        /// The first shape of the tile's collision group; null when it has none.
        /// </summary>
        public TileCollider Collider { get; internal set; }

        public Dictionary<string, string> Properties { get; internal set; }

        internal Tile()
        {
        }

        /// <summary>
        /// A tile at (x, y) with the tileset data of another.
        /// </summary>
        internal Tile(Tile data, float x, float y)
        {
            X = x;
            Y = y;
            Sprite = data.Sprite;
            AnimationFrames = data.AnimationFrames;
            Collider = data.Collider;
            Properties = data.Properties;
        }
    }
}
