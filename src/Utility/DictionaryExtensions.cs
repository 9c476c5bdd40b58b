using System.Collections.Generic;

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
    }
}
