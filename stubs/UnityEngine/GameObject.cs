// Stand-in for the Unity engine: a named object of the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene object: a name, a tag, a layer, a transform and components.</summary>
    public class GameObject : Object
    {
        private static readonly List<GameObject> m_all = new List<GameObject>();
        private readonly List<Component> m_components = new List<Component>();
        private readonly Transform m_transform;

        /// <summary>Creates an object with a transform and registers it in the scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            m_transform = AddComponent<Transform>();
            m_all.Add(this);
        }

        /// <summary>The object's tag ("Untagged" by default).</summary>
        public string tag { get; set; }

        /// <summary>The object's layer (0 by default).</summary>
        public int layer { get; set; }

        /// <summary>The object's transform.</summary>
        public Transform transform => m_transform;

        /// <summary>Every registered object, in creation order.</summary>
        internal static List<GameObject> All => m_all;

        /// <summary>The object's components.</summary>
        internal List<Component> Components => m_components;

        /// <summary>True when neither this object nor any ancestor is destroyed or pending destruction.</summary>
        internal bool IsLive
        {
            get
            {
                for (Transform t = m_transform; (object)t != null; t = t.ParentInternal)
                {
                    GameObject g = t.gameObject;
                    if (g.IsPendingDestroy || g.IsDestroyed)
                    {
                        return false;
                    }
                }
                return !IsPendingDestroy && !IsDestroyed;
            }
        }

        /// <summary>Adds a new component of type T (created through its non-public constructor).</summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            m_components.Add(component);
            return component;
        }

        /// <summary>The first non-destroyed component assignable to T, else null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (!component.IsDestroyed && component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>The first live object with that name, else null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in m_all)
            {
                if (g.name == name && g.IsLive)
                {
                    return g;
                }
            }
            return null;
        }

        /// <summary>Destroys this object, everything currently under it, and all their components.</summary>
        internal override void DestroyNow()
        {
            if (IsDestroyed)
            {
                return;
            }
            foreach (Transform child in m_transform.Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            m_transform.Detach();
            foreach (Component component in m_components)
            {
                component.MarkDestroyed();
            }
            m_components.Clear();
            base.DestroyNow();
        }

        /// <summary>Removes a destroyed component from the list.</summary>
        internal void RemoveComponent(Component component)
        {
            m_components.Remove(component);
        }

        /// <summary>Drops destroyed objects from the registry.</summary>
        internal static void PruneDestroyed()
        {
            m_all.RemoveAll(g => g.IsDestroyed);
        }
    }
}
