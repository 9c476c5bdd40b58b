// Stand-in for the Unity engine: a 2D vector.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 2D vector or point.</summary>
    public struct Vector2
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Creates a vector.</summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>(0, 0).</summary>
        public static Vector2 zero => new Vector2(0f, 0f);

        /// <summary>(1, 0).</summary>
        public static Vector2 right => new Vector2(1f, 0f);

        /// <summary>Moves current towards target by at most maxDistanceDelta.</summary>
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 toTarget = target - current;
            float distance = (float)System.Math.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y);
            return distance <= maxDistanceDelta ? target : current + toTarget / distance * maxDistanceDelta;
        }

        /// <summary>Sum.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        /// <summary>Difference.</summary>
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        /// <summary>Scaling.</summary>
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        /// <summary>Division by a number.</summary>
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        /// <summary>Exact component equality.</summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        /// <summary>To a Vector3 with z 0.</summary>
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        /// <summary>From a Vector3, dropping z.</summary>
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>Component equality.</summary>
        public override bool Equals(object other) => other is Vector2 v && this == v;

        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);

        /// <summary>"(x, y)" with 2 decimals.</summary>
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString("F2", c) + ", " + y.ToString("F2", c) + ")";
        }
    }
}
