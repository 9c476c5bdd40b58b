using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A ladder's trigger collider; the map's active ladder while the player is in it.
    /// </summary>
    public class Ladder : MonoBehaviour
    {
        public static Ladder Create(GameObject gameObject, Map map)
        {
            Ladder ladder = gameObject.AddComponent<Ladder>();
            ladder.m_map = map;
            return ladder;
        }

        private void OnTriggerEnter2D()
        {
            m_map.ActiveLadder = this;
        }

        /// <summary>
        /// Clears the map's reference only if it still points here.
        /// </summary>
        private void OnTriggerExit2D()
        {
            if (m_map.ActiveLadder == this)
            {
                m_map.ActiveLadder = null;
            }
        }

        private Map m_map;
    }
}
