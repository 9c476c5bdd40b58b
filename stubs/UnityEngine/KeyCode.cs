// Stand-in for the Unity engine: the keys the game's configuration names.
namespace UnityEngine
{
    /// <summary>Keyboard keys.</summary>
    public enum KeyCode
    {
        None,
        Space,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        B,
        E,
        N,
        P,
        R,
        V
    }
}
