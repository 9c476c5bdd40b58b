// Stand-in for the Unity engine: a camera (renders nothing).
namespace UnityEngine
{
    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Half the view height in world units (5 by default).</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The Camera on the first live object tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.All)
                {
                    if (g.tag == "MainCamera" && g.IsLive)
                    {
                        return g.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }
}
