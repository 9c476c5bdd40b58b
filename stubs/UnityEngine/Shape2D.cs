// Stand-in for the Unity engine: world-space polygon geometry (overlap, touching, line hits) behind Physics2D.
using System;

namespace UnityEngine
{
    /// <summary>A closed polygon in world space (boxes are 4-corner polygons), in doubles.</summary>
    internal sealed class Shape2D
    {
        private const double c_overlapEpsilon = 1e-4;
        private const double c_onEdge = 1e-7;
        private readonly double[] m_x;
        private readonly double[] m_y;
        private readonly bool m_isBox;
        private readonly double m_minX = double.MaxValue;
        private readonly double m_minY = double.MaxValue;
        private readonly double m_maxX = double.MinValue;
        private readonly double m_maxY = double.MinValue;

        private Shape2D(double[] x, double[] y, bool isBox)
        {
            m_x = x;
            m_y = y;
            m_isBox = isBox;
            for (int i = 0; i < x.Length; i++)
            {
                m_minX = Math.Min(m_minX, x[i]);
                m_maxX = Math.Max(m_maxX, x[i]);
                m_minY = Math.Min(m_minY, y[i]);
                m_maxY = Math.Max(m_maxY, y[i]);
            }
        }

        /// <summary>An axis-aligned box.</summary>
        internal static Shape2D Box(double cx, double cy, double halfWidth, double halfHeight)
        {
            double l = cx - halfWidth;
            double r = cx + halfWidth;
            double b = cy - halfHeight;
            double t = cy + halfHeight;
            return new Shape2D(new[] { l, r, r, l }, new[] { b, b, t, t }, true);
        }

        /// <summary>A polygon from points moved by (dx, dy).</summary>
        internal static Shape2D Polygon(Vector2[] points, double dx, double dy)
        {
            int n = points == null ? 0 : points.Length;
            double[] x = new double[n];
            double[] y = new double[n];
            for (int i = 0; i < n; i++)
            {
                x[i] = points[i].x + dx;
                y[i] = points[i].y + dy;
            }
            return new Shape2D(x, y, false);
        }

        /// <summary>True when the interiors intersect by more than a tiny epsilon.</summary>
        internal bool Overlaps(Shape2D other)
        {
            double e = c_overlapEpsilon;
            if (m_x.Length < 3 || other.m_x.Length < 3
                || Math.Min(m_maxX, other.m_maxX) - Math.Max(m_minX, other.m_minX) <= e
                || Math.Min(m_maxY, other.m_maxY) - Math.Max(m_minY, other.m_minY) <= e)
            {
                return false;
            }
            if (m_isBox && other.m_isBox)
            {
                return true;
            }
            for (int i = 0; i < m_x.Length; i++)
            {
                int i2 = (i + 1) % m_x.Length;
                for (int j = 0; j < other.m_x.Length; j++)
                {
                    int j2 = (j + 1) % other.m_x.Length;
                    if (CrossProperly(m_x[i], m_y[i], m_x[i2], m_y[i2],
                        other.m_x[j], other.m_y[j], other.m_x[j2], other.m_y[j2], e))
                    {
                        return true;
                    }
                }
            }
            return HasPointDeepIn(other) || other.HasPointDeepIn(this);
        }

        /// <summary>True when the closed shapes are within skin of each other (or intersect).</summary>
        internal bool Touches(Shape2D other, double skin)
        {
            if (m_x.Length == 0 || other.m_x.Length == 0
                || m_minX - other.m_maxX > skin || other.m_minX - m_maxX > skin
                || m_minY - other.m_maxY > skin || other.m_minY - m_maxY > skin)
            {
                return false;
            }
            for (int i = 0; i < m_x.Length; i++)
            {
                int i2 = (i + 1) % m_x.Length;
                for (int j = 0; j < other.m_x.Length; j++)
                {
                    int j2 = (j + 1) % other.m_x.Length;
                    if (SegmentDistance(m_x[i], m_y[i], m_x[i2], m_y[i2],
                        other.m_x[j], other.m_y[j], other.m_x[j2], other.m_y[j2]) <= skin)
                    {
                        return true;
                    }
                }
            }
            return other.Contains(m_x[0], m_y[0]) || Contains(other.m_x[0], other.m_y[0]);
        }

        /// <summary>Where along start→end (0 to 1) the segment first reaches the shape (0 from inside); −1 if never.</summary>
        internal double FirstHit(double ax, double ay, double bx, double by)
        {
            if (m_x.Length == 0)
            {
                return -1.0;
            }
            if (Contains(ax, ay))
            {
                return 0.0;
            }
            double best = -1.0;
            for (int i = 0; i < m_x.Length; i++)
            {
                int i2 = (i + 1) % m_x.Length;
                double t = SegmentHit(ax, ay, bx, by, m_x[i], m_y[i], m_x[i2], m_y[i2]);
                if (t >= 0.0 && (best < 0.0 || t < best))
                {
                    best = t;
                }
            }
            return best;
        }

        /// <summary>True when the point is inside or on the boundary.</summary>
        internal bool Contains(double px, double py) => IsInside(px, py) || BoundaryDistance(px, py) <= c_onEdge;

        /// <summary>True when a vertex, edge midpoint or box centre lies deeper than the epsilon inside other.</summary>
        private bool HasPointDeepIn(Shape2D other)
        {
            int n = m_x.Length;
            for (int i = 0; i < n; i++)
            {
                int i2 = (i + 1) % n;
                if (other.IsDeepInside(m_x[i], m_y[i])
                    || other.IsDeepInside((m_x[i] + m_x[i2]) / 2.0, (m_y[i] + m_y[i2]) / 2.0))
                {
                    return true;
                }
            }
            return m_isBox && other.IsDeepInside((m_minX + m_maxX) / 2.0, (m_minY + m_maxY) / 2.0);
        }

        /// <summary>Inside and farther than the epsilon from the boundary.</summary>
        private bool IsDeepInside(double px, double py) => IsInside(px, py) && BoundaryDistance(px, py) > c_overlapEpsilon;

        /// <summary>Even-odd point-in-polygon test.</summary>
        private bool IsInside(double px, double py)
        {
            bool inside = false;
            for (int i = 0, j = m_x.Length - 1; i < m_x.Length; j = i++)
            {
                if ((m_y[i] > py) != (m_y[j] > py))
                {
                    double cross = m_x[j] + (py - m_y[j]) * (m_x[i] - m_x[j]) / (m_y[i] - m_y[j]);
                    if (px < cross)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        /// <summary>Distance from the point to the nearest edge.</summary>
        private double BoundaryDistance(double px, double py)
        {
            double best = double.MaxValue;
            for (int i = 0; i < m_x.Length; i++)
            {
                int i2 = (i + 1) % m_x.Length;
                best = Math.Min(best, PointSegmentDistance(px, py, m_x[i], m_y[i], m_x[i2], m_y[i2]));
            }
            return best;
        }

        /// <summary>True when the segments cross with every endpoint farther than e from the other segment's line.</summary>
        private static bool CrossProperly(double ax, double ay, double bx, double by,
            double cx, double cy, double dx, double dy, double e)
        {
            double lab = Math.Sqrt((bx - ax) * (bx - ax) + (by - ay) * (by - ay));
            double lcd = Math.Sqrt((dx - cx) * (dx - cx) + (dy - cy) * (dy - cy));
            if (lab == 0.0 || lcd == 0.0)
            {
                return false;
            }
            double c1 = Cross(bx - ax, by - ay, cx - ax, cy - ay) / lab;
            double c2 = Cross(bx - ax, by - ay, dx - ax, dy - ay) / lab;
            double c3 = Cross(dx - cx, dy - cy, ax - cx, ay - cy) / lcd;
            double c4 = Cross(dx - cx, dy - cy, bx - cx, by - cy) / lcd;
            return ((c1 > e && c2 < -e) || (c1 < -e && c2 > e)) && ((c3 > e && c4 < -e) || (c3 < -e && c4 > e));
        }

        /// <summary>Distance between two segments (0 when they cross).</summary>
        private static double SegmentDistance(double ax, double ay, double bx, double by,
            double cx, double cy, double dx, double dy)
        {
            if (CrossProperly(ax, ay, bx, by, cx, cy, dx, dy, 0.0))
            {
                return 0.0;
            }
            return Math.Min(Math.Min(PointSegmentDistance(ax, ay, cx, cy, dx, dy), PointSegmentDistance(bx, by, cx, cy, dx, dy)),
                Math.Min(PointSegmentDistance(cx, cy, ax, ay, bx, by), PointSegmentDistance(dx, dy, ax, ay, bx, by)));
        }

        /// <summary>Distance from a point to a segment.</summary>
        private static double PointSegmentDistance(double px, double py, double ax, double ay, double bx, double by)
        {
            double vx = bx - ax;
            double vy = by - ay;
            double length2 = vx * vx + vy * vy;
            double t = length2 == 0.0 ? 0.0 : Math.Clamp(((px - ax) * vx + (py - ay) * vy) / length2, 0.0, 1.0);
            double ex = ax + t * vx - px;
            double ey = ay + t * vy - py;
            return Math.Sqrt(ex * ex + ey * ey);
        }

        /// <summary>Where along a→b (0 to 1) it meets segment c–d; −1 if it doesn't.</summary>
        private static double SegmentHit(double ax, double ay, double bx, double by,
            double cx, double cy, double dx, double dy)
        {
            double rx = bx - ax;
            double ry = by - ay;
            double sx = dx - cx;
            double sy = dy - cy;
            double length2 = rx * rx + ry * ry;
            double denominator = Cross(rx, ry, sx, sy);
            if (length2 == 0.0)
            {
                return -1.0;
            }
            if (Math.Abs(denominator) < 1e-12)
            {
                if (Math.Abs(Cross(rx, ry, cx - ax, cy - ay)) > 1e-9 * Math.Sqrt(length2))
                {
                    return -1.0;
                }
                double tc = ((cx - ax) * rx + (cy - ay) * ry) / length2;
                double td = ((dx - ax) * rx + (dy - ay) * ry) / length2;
                double t = Math.Max(0.0, Math.Min(tc, td));
                return t <= Math.Max(tc, td) && t <= 1.0 ? t : -1.0;
            }
            double hitT = Cross(cx - ax, cy - ay, sx, sy) / denominator;
            double hitU = Cross(cx - ax, cy - ay, rx, ry) / denominator;
            return hitT >= 0.0 && hitT <= 1.0 && hitU >= 0.0 && hitU <= 1.0 ? hitT : -1.0;
        }

        /// <summary>2D cross product.</summary>
        private static double Cross(double ax, double ay, double bx, double by) => ax * by - ay * bx;
    }
}
