// Adapter over Clipper2: the part of the Clipper 6 API that the game calls, handed on to Clipper2's Clipper64.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace ClipperLib
{
    /// <summary>
    /// Collects subject paths and unions them through Clipper2.
    /// </summary>
    public class Clipper
    {
        /// <summary>
        /// Adds closed subject paths.
        /// </summary>
        public bool AddPaths(List<List<IntPoint>> paths, PolyType polyType, bool closed)
        {
            m_clipper.AddSubject(new Paths64(paths.Select(path => new Path64(path.Select(point => new Point64(point.X, point.Y))))));
            return true;
        }

        /// <summary>
        /// Fills the solution with the result, using the even-odd fill rule as Clipper 6 does by default.
        /// </summary>
        public bool Execute(ClipType clipType, List<List<IntPoint>> solution)
        {
            Paths64 result = new Paths64();
            bool succeeded = m_clipper.Execute(Clipper2Lib.ClipType.Union, FillRule.EvenOdd, result);
            solution.Clear();
            solution.AddRange(result.Select(path => path.Select(point => new IntPoint(point.X, point.Y)).ToList()));
            return succeeded;
        }

        /// <summary>
        /// Removes every path added so far.
        /// </summary>
        public void Clear()
        {
            m_clipper.Clear();
        }

        // Clipper 6 removes collinear vertices by default; Clipper2 keeps them unless told not to.
        private Clipper64 m_clipper = new Clipper64 { PreserveCollinear = false };
    }
}
