// Stand-in for the Unity engine: an RGBA colour.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>An RGBA colour with components from 0 to 1.</summary>
    public struct Color
    {
        /// <summary>Red.</summary>
        public float r;

        /// <summary>Green.</summary>
        public float g;

        /// <summary>Blue.</summary>
        public float b;

        /// <summary>Alpha.</summary>
        public float a;

        /// <summary>Creates a colour.</summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Opaque black.</summary>
        public static Color black => new Color(0f, 0f, 0f, 1f);

        /// <summary>Opaque white.</summary>
        public static Color white => new Color(1f, 1f, 1f, 1f);

        /// <summary>"RGBA(r, g, b, a)".</summary>
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "RGBA(" + r.ToString(c) + ", " + g.ToString(c) + ", " + b.ToString(c) + ", " + a.ToString(c) + ")";
        }
    }
}
