using System.Collections.Generic;

namespace StarTaker
{
    /// <summary>
    /// A tile layer of a map, with a tile for each cell that isn't empty.
    /// </summary>
    public class TileLayer
    {
        public string Name { get; internal set; }
        public List<Tile> Tiles { get; internal set; }
    }
}
