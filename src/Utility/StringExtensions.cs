using System.Globalization;

namespace StarTaker.Utility
{
    /// <summary>
    /// Formatting and checks for the strings that messages and map properties use.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the invariant culture.
        /// </summary>
        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// True when the string is null or has no characters.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
