/*
 * Merges points and existing boxes into one longitude/latitude box by widening four running
 * extremes; GetBounds reads them at any time without resetting them.
 */
using System;
using System.Windows;
using Calririx.Common;

namespace Calririx.GpxExplorer
{
    /// <summary>
    /// Collects points and bounds into one bounding box (X = longitude, Y = latitude).
    /// </summary>
    public class BoundsBuilder
    {
        /// <summary>
        /// The extremes start at opposite infinities, so the first Add takes the added values as
        /// they are.
        /// </summary>
        private double minX = double.PositiveInfinity;
        private double minY = double.PositiveInfinity;
        private double maxX = double.NegativeInfinity;
        private double maxY = double.NegativeInfinity;

        public bool IsEmpty
        {
            // True only until the first Add, because a box with min greater than max cannot stay
            // that way after any added point; GetBounds called while empty gives min +∞ and max
            // −∞.
            get { return minX > maxX; }
        }

        public void AddPoint(GpsCoordinates coordinates)
        {
            AddPoint((Point)coordinates);
        }

        public void AddPoint(Point point)
        {
            Add(new Bounds(point));
        }

        public void Add(Bounds bounds)
        {
            minX = Math.Min(minX, bounds.Min.X);
            minY = Math.Min(minY, bounds.Min.Y);
            maxX = Math.Max(maxX, bounds.Max.X);
            maxY = Math.Max(maxY, bounds.Max.Y);
        }

        public Bounds GetBounds()
        {
            return new Bounds(new Point(minX, minY), new Point(maxX, maxY));
        }
    }
}
