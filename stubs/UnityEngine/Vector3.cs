// Stand-in for the Unity engine: a 3D vector (z is carried, never used by physics).
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 3D vector or point.</summary>
    public struct Vector3
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>Creates a vector.</summary>
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Sum.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        /// <summary>Difference.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        /// <summary>Exact component equality.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        /// <summary>Component equality.</summary>
        public override bool Equals(object other) => other is Vector3 v && this == v;

        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);

        /// <summary>"(x, y, z)" with 2 decimals.</summary>
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString("F2", c) + ", " + y.ToString("F2", c) + ", " + z.ToString("F2", c) + ")";
        }
    }
}
