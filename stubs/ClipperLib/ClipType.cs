// Adapter over Clipper2: the Clipper 6 operation.
namespace ClipperLib
{
    /// <summary>
    /// The boolean operation; only the union is used.
    /// </summary>
    public enum ClipType
    {
        ctUnion
    }
}
