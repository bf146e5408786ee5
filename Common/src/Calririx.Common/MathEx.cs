/*
 * Converts angles between radians and degrees and rotates a WPF point about the origin by an angle
 * in degrees.
 */
using System;
using System.Windows;

namespace Calririx.Common
{
    public static class MathEx
    {
        public static double ToDegrees(double radians)
        {
            return (radians / Math.PI) * 180;
        }

        public static double ToRadians(double degrees)
        {
            return (degrees / 180) * Math.PI;
        }

        public static Point RotatePointD(Point point, double rotation)
        {
            double rad = ToRadians(rotation);
            // Standard rotation matrix: (1,0) at 90 degrees gives roughly (0,1), with a tiny
            // floating-point X left over.
            return new Point(point.X * Math.Cos(rad) - point.Y * Math.Sin(rad), point.X * Math.Sin(rad) + point.Y * Math.Cos(rad));
        }
    }
}
