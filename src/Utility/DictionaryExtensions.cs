using System.Collections.Generic;
using System.Globalization;

namespace StarTaker.Utility
{
    /// <summary>
    /// Checks for the property dictionaries of tiles and colliders.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// True when the dictionary is null or holds no entries.
        /// </summary>
        public static bool IsNullOrEmpty<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return dictionary == null || dictionary.Count == 0;
        }

        /// <summary>
        /// The named property read as a number, or null where it is absent.
        /// </summary>
        public static float? GetFloat(this Dictionary<string, string> properties, string name)
        {
            string value;
            if (!properties.TryGetValue(name, out value))
            {
                return null;
            }

            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
