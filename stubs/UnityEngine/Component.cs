// Stand-in for the Unity engine: the base of everything attached to a GameObject.
namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        /// <summary>The object this component is attached to.</summary>
        public GameObject gameObject { get; internal set; }

        /// <summary>The transform of the object this component is attached to.</summary>
        public Transform transform => gameObject.transform;

        /// <summary>The name of the object this component is attached to.</summary>
        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        /// <summary>True when neither the component nor its object (nor an ancestor) is destroyed or pending.</summary>
        internal bool IsLive => !IsDestroyed && !IsPendingDestroy && gameObject.IsLive;

        /// <summary>The first component of type T on the same object, else null.</summary>
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Marks the component destroyed (its object is being destroyed).</summary>
        internal void MarkDestroyed()
        {
            base.DestroyNow();
        }

        /// <summary>Destroys just this component (a transform cannot be destroyed alone).</summary>
        internal override void DestroyNow()
        {
            if (this is Transform || IsDestroyed)
            {
                return;
            }
            gameObject.RemoveComponent(this);
            base.DestroyNow();
        }
    }
}
