// Stand-in for the Unity engine: the base of every engine object, with Unity's "destroyed equals null" rule.
namespace UnityEngine
{
    /// <summary>Base class of every engine object.</summary>
    public class Object
    {
        private static int m_nextId;
        private readonly int m_id = ++m_nextId;
        private bool m_pendingDestroy;
        private bool m_destroyed;

        /// <summary>The object's name.</summary>
        public virtual string name { get; set; } = string.Empty;

        /// <summary>A number unique to this object, increasing with creation.</summary>
        internal int Id => m_id;

        /// <summary>True once Destroy was called (the object still exists until the end of the frame).</summary>
        internal bool IsPendingDestroy => m_pendingDestroy;

        /// <summary>True once the object was actually destroyed.</summary>
        internal bool IsDestroyed => m_destroyed;

        /// <summary>Destroys the object at the end of the frame; Destroy(null) does nothing.</summary>
        public static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed || obj.m_pendingDestroy)
            {
                return;
            }
            obj.m_pendingDestroy = true;
            FrameLoop.QueueDestroy(obj);
        }

        /// <summary>Destroys the object now (called at the end of the frame).</summary>
        internal virtual void DestroyNow()
        {
            m_pendingDestroy = false;
            m_destroyed = true;
        }

        /// <summary>True when the object is missing or destroyed.</summary>
        private static bool IsNull(Object obj) => (object)obj == null || obj.m_destroyed;

        /// <summary>Compares two objects, a destroyed object being equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>True when the object exists and is not destroyed.</summary>
        public static implicit operator bool(Object obj) => !IsNull(obj);

        /// <summary>Reference identity.</summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        /// <summary>Reference identity hash.</summary>
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }
}
