/*
 * Thins a list of graph points before drawing. GetPoints walks the list once and yields only the
 * points worth keeping, one at a time as they are requested. Points outside the view are grouped
 * by the sides of the view they lie beyond, and a run of points in the same outside region
 * collapses to its first and last point. Points inside the view are dropped when they are closer
 * on screen than simplifyDegree to the last kept point, unless they mark an interruption. A
 * non-empty list always yields its final point, and an empty list yields nothing.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
namespace Calririx.CoordinateSystem2D.Layers
{
    internal class GraphPointsFilter
    {
        /// <summary>
        /// These are bit flags, so a point beyond a corner carries two sides at once; for example,
        /// Left | Bottom = 9.
        /// </summary>
        enum Sides
        {
            Left = 1,
            Top = 2,
            Right = 4,
            Bottom = 8
        }
        IList<GraphPointInternal> points;
        public GraphPointsFilter(IList<GraphPointInternal> points)
        {
            this.points = points;
        }
        double GuessDistance(GraphPoint point1, GraphPoint point2, ViewInfoBase view)
        {
            return System.Math.Abs(point1.Pos.X - point2.Pos.X) * view.Definition.ZoomX + System.Math.Abs(point1.Pos.Y - point2.Pos.Y) * view.Definition.ZoomY;
        }
        /// <summary>
        /// Euclidean distance between the transformed positions, with each axis scaled by its zoom;
        /// for example, dx 3 and dy 4 give 5.
        /// </summary>
        double CalculateScreenDistance(GraphPointInternal point1, GraphPointInternal point2, ViewInfoBase view)
        {
            double dx = (point1.Transformed.X - point2.Transformed.X) * view.Definition.ZoomX;
            double dy = (point1.Transformed.Y - point2.Transformed.Y) * view.Definition.ZoomY;
            return System.Math.Sqrt(System.Math.Pow(dx, 2) + System.Math.Pow(dy, 2));
        }
        public IEnumerable<GraphPointInternal> GetPoints(ViewInfoBase view, double simplifyDegree)
        {
            // last is the last point kept or, while an outside run is pending, the last point
            // skipped. area is the outside region of the previous point, or zero when that point
            // was inside the view.
            GraphPointInternal last = null;
            Sides area = default(Sides);
            bool lastOmittedInvisible = false;
            if (this.points.Count == 0) yield break;
            int i = 0;
            // The final point is left out of the loop so that it can be yielded unconditionally
            // afterwards.
            while (i < points.Count - 1)
            {
                GraphPointInternal point = points[i];
                Sides current = default(Sides);
                if (point.Transformed.X < view.TopLeftInternal.X) current |= Sides.Left;
                if (point.Transformed.Y < view.BottomLeftInternal.Y) current |= Sides.Bottom;
                if (point.Transformed.X > view.TopRightInternal.X) current |= Sides.Right;
                if (point.Transformed.Y > view.TopRightInternal.Y) current |= Sides.Top;
                if (current != 0)
                {
                    // The point lies in the same outside region as the previous one, so it is
                    // skipped but remembered; the run's final point is yielded when the run ends.
                    // For example, A, B and C beyond Left followed by D inside yields A, C, D.
                    if (area == current)
                    {
                        last = point;
                        area = current;
                        lastOmittedInvisible = true;
                        i++;
                        continue;
                    }
                    if (lastOmittedInvisible) yield return last;
                    yield return point;
                    last = point;
                    area = current;
                    lastOmittedInvisible = false;
                    i++;
                    continue;
                }
                // The point re-enters the view, so the last skipped outside point is yielded first
                // and the entering segment starts where it really begins.
                if (lastOmittedInvisible)
                {
                    yield return last;
                    yield return point;
                    last = point;
                    area = default(Sides);
                    lastOmittedInvisible = false;
                    i++;
                    continue;
                }
                // Interrupt points are always kept, and last is cleared so that the next point is
                // not measured against them.
                if (point.Original.Interrupt)
                {
                    yield return point;
                    last = null;
                    area = default(Sides);
                    lastOmittedInvisible = false;
                    i++;
                    continue;
                }
                // last is not updated when a point is skipped, so the distance keeps being
                // measured from the last kept point.
                if (last != null && CalculateScreenDistance(point, last, view) < simplifyDegree)
                {
                    area = default(Sides);
                    lastOmittedInvisible = false;
                    i++;
                    continue;
                }
                yield return point;
                last = point;
                area = default(Sides);
                lastOmittedInvisible = false;
                i++;
            }
            if (lastOmittedInvisible) yield return last;
            yield return points[points.Count - 1];
        }
    }
}
