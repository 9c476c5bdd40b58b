// Stand-in for the Unity engine: layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Layer names to numbers.</summary>
    public static class LayerMask
    {
        private const int c_firstUserLayer = 8;
        private static readonly Dictionary<string, int> m_layers = new Dictionary<string, int>();

        /// <summary>The layer of that name: a new number from 8 on for each new name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!m_layers.TryGetValue(layerName, out int layer))
            {
                layer = c_firstUserLayer + m_layers.Count;
                m_layers[layerName] = layer;
            }
            return layer;
        }
    }
}
