// Adapter over Clipper2: the Clipper 6 path role.
namespace ClipperLib
{
    /// <summary>
    /// The role of added paths; only subjects are used.
    /// </summary>
    public enum PolyType
    {
        ptSubject
    }
}
