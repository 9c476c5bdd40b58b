// Stand-in for the Unity engine: a rectangle.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A rectangle: position and size.</summary>
    public struct Rect
    {
        /// <summary>Creates a rectangle.</summary>
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>Left.</summary>
        public float x { get; set; }

        /// <summary>Top (GUI) or bottom (texture).</summary>
        public float y { get; set; }

        /// <summary>Width.</summary>
        public float width { get; set; }

        /// <summary>Height.</summary>
        public float height { get; set; }

        /// <summary>"(x, y, width, height)".</summary>
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString(c) + ", " + y.ToString(c) + ", " + width.ToString(c) + ", " + height.ToString(c) + ")";
        }
    }
}
