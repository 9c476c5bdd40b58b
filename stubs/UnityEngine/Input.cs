// Stand-in for the Unity engine: keyboard input, fed by the host once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keyboard state set by the host with SetHeldKeys before each frame.</summary>
    public static class Input
    {
        private static HashSet<KeyCode> m_now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> m_last = new HashSet<KeyCode>();

        /// <summary>Host: the keys held this frame (the previous set becomes last frame's).</summary>
        public static void SetHeldKeys(IEnumerable<KeyCode> keys)
        {
            m_last = m_now;
            m_now = keys == null ? new HashSet<KeyCode>() : new HashSet<KeyCode>(keys);
        }

        /// <summary>True when the key was held last frame and is not now.</summary>
        public static bool GetKeyUp(KeyCode key) => m_last.Contains(key) && !m_now.Contains(key);

        /// <summary>"Jump": true when Space is held now and was not last frame; other buttons: false.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Jump" && m_now.Contains(KeyCode.Space) && !m_last.Contains(KeyCode.Space);
        }

        /// <summary>"Horizontal" (Left −1, Right +1) or "Vertical" (Down −1, Up +1); 0 otherwise.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
            {
                return Axis(KeyCode.LeftArrow, KeyCode.RightArrow);
            }
            if (axisName == "Vertical")
            {
                return Axis(KeyCode.DownArrow, KeyCode.UpArrow);
            }
            return 0f;
        }

        /// <summary>Clears all key state.</summary>
        internal static void Reset()
        {
            m_now = new HashSet<KeyCode>();
            m_last = new HashSet<KeyCode>();
        }

        /// <summary>−1, 0 or +1 from a pair of keys.</summary>
        private static float Axis(KeyCode negative, KeyCode positive)
        {
            float value = 0f;
            if (m_now.Contains(negative))
            {
                value -= 1f;
            }
            if (m_now.Contains(positive))
            {
                value += 1f;
            }
            return value;
        }
    }
}
