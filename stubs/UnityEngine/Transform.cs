// Stand-in for the Unity engine: position and parenting of a GameObject (no rotation, no scale chaining).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position and hierarchy of a GameObject.</summary>
    public class Transform : Component
    {
        private readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition { get; set; }

        /// <summary>Scale (kept, never applied).</summary>
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>World position: the parent's world position plus localPosition.</summary>
        public Vector3 position
        {
            get { return (object)m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = (object)m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>The parent transform (setting it keeps the world position; null makes a root).</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        /// <summary>The parent without Unity's null rule.</summary>
        internal Transform ParentInternal => m_parent;

        /// <summary>The direct children.</summary>
        internal List<Transform> Children => m_children;

        /// <summary>Sets the parent, keeping the world position.</summary>
        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Sets the parent; keeps the world position if worldPositionStays, else the local position.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; (object)t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            Vector3 world = position;
            Detach();
            m_parent = p;
            if ((object)p != null)
            {
                p.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        /// <summary>True when this transform is other or under it.</summary>
        internal bool IsUnder(Transform other)
        {
            for (Transform t = this; (object)t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, other))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Removes this transform from its parent's children, making it a root.</summary>
        internal void Detach()
        {
            if ((object)m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = null;
        }
    }
}
