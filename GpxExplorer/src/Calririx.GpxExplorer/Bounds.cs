using System.Windows;

namespace Calririx.GpxExplorer
{
    /// <summary>
    /// Bounding box of geographic data: X = longitude, Y = latitude.
    /// </summary>
    public struct Bounds
    {
        public Bounds(Point point)
            : this(point, point)
        { }

        public Bounds(Point min, Point max)
            : this()
        {
            Min = min;
            Max = max;
        }

        public Point Min { get; private set; }

        public Point Max { get; private set; }

        /// <summary>
        /// True for bounds built from a single point, or whenever Min and Max are exactly equal.
        /// </summary>
        public bool IsOnePoint
        {
            get { return Min == Max; }
        }
    }
}
