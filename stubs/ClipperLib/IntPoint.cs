// Adapter over Clipper2: the Clipper 6 integer point.
namespace ClipperLib
{
    /// <summary>
    /// A point with integer coordinates.
    /// </summary>
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y)
        {
            X = x;
            Y = y;
        }
    }
}
