// Stand-in for the Unity engine: the base of the game's scripts, driven by FrameLoop.
namespace UnityEngine
{
    /// <summary>Base class of game scripts, which receive frame and trigger messages.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>True once Start was called.</summary>
        internal bool Started { get; set; }
    }
}
