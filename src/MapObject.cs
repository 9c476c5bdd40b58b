using System.Collections.Generic;

namespace StarTaker
{
    /// <summary>
    /// An object of one of a map's object groups: the tile of its gid with the object's own name,
    /// type and properties.
    /// </summary>
    public class MapObject : Tile
    {
        public enum TriggerType
        {
            Lever,
            PressurePad
        }

        public enum TargetType
        {
            OnOff
        }

        public string Name { get; private set; }
        public string Type { get; private set; }

        internal MapObject(Tile data, float x, float y, string name, string type, Dictionary<string, string> properties)
            : base(data, x, y)
        {
            Name = name;
            Type = type;
            Properties = properties;
        }
    }
}
