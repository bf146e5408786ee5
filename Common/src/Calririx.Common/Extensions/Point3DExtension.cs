/*
 * Projects a 3D point onto the XY plane by dropping its Z coordinate.
 */
using System.Windows;
using System.Windows.Media.Media3D;

namespace Calririx.Common.Extensions
{
    public static class Point3DExtension
    {
        public static Point As2DPoint(this Point3D  point)
        {
            return new Point(point.X, point.Y);
        }
    }
}
