// Stand-in for the Unity engine: float maths helpers.
using System;

namespace UnityEngine
{
    /// <summary>Float maths helpers.</summary>
    public static class Mathf
    {
        /// <summary>value limited to [min, max].</summary>
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        /// <summary>The larger of a and b.</summary>
        public static float Max(float a, float b) => a > b ? a : b;

        /// <summary>Absolute value.</summary>
        public static float Abs(float f) => Math.Abs(f);

        /// <summary>1 for zero or positive, −1 for negative.</summary>
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }
}
