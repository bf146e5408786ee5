/*
 * Holds an angle in degrees, either given directly or computed as the bearing from one GPS
 * coordinate to another, and converts implicitly to and from a double in degrees. The static
 * parser's only unit is the degree sign, with factor 1. GetValue, used through IPhysicalQuantity,
 * returns radians instead, so the implicit double and GetValue differ by a factor of π/180.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Calririx.Common.ValueTypes;

namespace Calririx.Common
{
    [TypeConverter(typeof(StringValueConverter<Azimuth>))]
    public struct Azimuth : IPhysicalQuantity
    {
        private double azimuth;

        public static readonly ValueParser Parser;

        public Azimuth(GpsCoordinates Coordinate1, GpsCoordinates Coordinate2)
        {
            azimuth = GetAzimuth(Coordinate1, Coordinate2);
        }

        /// <summary>
        /// Stores the value as given, without wrapping it into 0 to 360, so 450 stays 450.
        /// </summary>
        public Azimuth(double degrees)
        {
            azimuth = degrees;
        }

        public string ToString(int DecimalPlaceCount = 2)
        {
            // The format string is built from the count, e.g. 3 gives {0:F3}°, so 12.3456 prints
            // as 12.346° in the current culture.
            return string.Format("{0:F" + DecimalPlaceCount + "}°", azimuth);
        }

        public double ValueDeg
        {
            get { return azimuth; }
        }

        public double ValueRad
        {
            get { return MathEx.ToRadians(azimuth); }
        }

        public static double GetAzimuth(GpsCoordinates Coordinate1, GpsCoordinates Coordinate2)
        {
            double lat1 = Coordinate1.LatTotalDegree;
            double lat2 = Coordinate2.LatTotalDegree;
            double lon1 = Coordinate1.LonTotalDegree;
            double lon2 = Coordinate2.LonTotalDegree;

            lat1 *= (Math.PI / 180.0);
            lat2 *= (Math.PI / 180.0);
            lon1 *= (Math.PI / 180.0);
            lon2 *= (Math.PI / 180.0);

            double X = (Math.Cos(lat1) * Math.Sin(lat2)) - (Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(lon2 - lon1));
            double Y = Math.Sin(lon2 - lon1) * Math.Cos(lat2);

            // Atan2 already lies between −π and π, so the modulo leaves it unchanged; a target due
            // west on the equator gives −90, which the next line turns into 270, so results run
            // from 0 up to below 360 with north 0 and east 90.
            double degrees = ToDegrees((Math.Atan2(Y, X)) % (2 * Math.PI));
            if (degrees < 0) return degrees + 360;

            return degrees;
        }

        public static implicit operator double(Azimuth azimuth)
        {
            return azimuth.ValueDeg;
        }

        public static implicit operator Azimuth(double a)
        {
            return new Azimuth(a);
        }

        private static double ToDegrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        public override string ToString()
        {
            return string.Format("{0:f02} °", azimuth);
        }

        static Azimuth()
        {
            Parser = new ValueParser();
            Parser.AddUnit("°", 1.0);
        }

        public double GetValue()
        {
            return ValueRad;
        }
    }
}
