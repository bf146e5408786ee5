/*
 * Tests the quantity types' unit handling. Each type's static Parser turns text with a unit into a
 * value in its base unit. TypeDescriptor converters must accept the same text. Distance picks a
 * display unit and a number of decimals by magnitude. ValueParser is tested on its own for unknown
 * units, bare numbers and sealing. The great-circle tests check a known range and that nearly
 * equal points never give NaN.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;

namespace Calririx.Common.Tests
{
    public class QuantityTests
    {
        [Fact]
        public void ParsesQuantitiesInTheirUnits()
        {
            // Results are in base units: 1.5 km = 1500 m, 1 mil = 1609.344 m, 36 km/h = 36 × 1000
            // / 3600 = 10 m/s, and 10% = 0.1.
            Assert.Equal(1500.0, Distance.Parser.Parse("1.5 km"), 9);
            Assert.Equal(1609.344, Distance.Parser.Parse("1mil"), 9);
            Assert.Equal(10.0, Speed.Parser.Parse("36 km/h"), 9);
            Assert.Equal(0.1, Slope.Parser.Parse("10%"), 9);
            Assert.Equal(2.5, Acceleration.Parser.Parse("2.5 m/s^2"), 9);
        }

        [Fact]
        public void ParsesKilometresPerHourSquaredAsTheInverseOfItsDisplayFactor()
        {
            // 1 m/s² is 3600² / 1000 = 12960 km/h², so this text parses to 1. The km·h⁻² spelling
            // built from superscript characters must give the same value.
            double a = Acceleration.Parser.Parse("12960 km/h^2");

            Assert.Equal(1.0, a, 9);
            Assert.Equal(a, Acceleration.Parser.Parse("12960 km*h" + Extensions.StringExtension.SuperscriptMinus + Extensions.StringExtension.SuperscriptTwo), 9);
        }

        [Fact]
        public void SlopeParsesDegreesThroughItsFunctionAndPerMille()
        {
            // 45° is a slope of tan 45° = 1 and 25‰ is 0.025. Degrees turns a slope of 1 back into
            // 45.
            Assert.Equal(1.0, Slope.Parser.Parse("45°"), 9);
            Assert.Equal(0.025, Slope.Parser.Parse("25" + Extensions.StringExtension.PerMille), 9);
            Assert.Equal(45.0, new Slope(1.0).Degrees, 9);
        }

        [Fact]
        public void TypeConvertersParseEveryQuantity()
        {
            Assert.Equal(new Slope(0.1), TypeDescriptor.GetConverter(typeof(Slope)).ConvertFrom("10%"));
            Assert.Equal(new Distance(2000), TypeDescriptor.GetConverter(typeof(Distance)).ConvertFrom("2km"));
            Assert.Equal(new GpsCoordinates(50, 14), TypeDescriptor.GetConverter(typeof(GpsCoordinates)).ConvertFrom("N 50 E 14"));
            Assert.Throws<FormatException>(() => TypeDescriptor.GetConverter(typeof(GpsCoordinates)).ConvertFrom("x"));
        }

        [Fact]
        public void ValueParserRejectsUnknownUnitsAndSealedParsers()
        {
            // Only km is known to this parser. Surrounding spaces are allowed, a bare number needs
            // no unit, an unknown unit makes TryParse return false, and a unit with no number
            // makes Parse throw FormatException.
            var parser = new ValueParser();
            parser.AddUnit("km", 1000);
            double result;

            Assert.True(parser.TryParse(" 2 km ", out result));
            Assert.Equal(2000, result);
            Assert.Equal(7.0, parser.Parse("7"));
            Assert.False(parser.TryParse("2 kg", out result));
            Assert.Throws<FormatException>(() => parser.Parse("km"));

            // Once sealed, the parser refuses new units with InvalidOperationException.
            parser.Seal();
            Assert.Throws<InvalidOperationException>(() => parser.AddUnit("m", 1));
        }

        [Fact]
        public void DistancePicksItsDisplayUnitByMagnitude()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes the decimal point and the comma group separator seen in
            // the expected text. The original culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Values under 1 km show in metres and larger ones in km. Decimals drop as the
                // number grows: 50.00 m, 500.0 m, 5.00 km, 50.0 km, 500 km.
                Assert.Equal(new[] { "50.00 m", "500.0 m", "5.00 km", "50.0 km", "500 km" },
                    new[] { 50.0, 500, 5000, 50000, 500000 }.Select(m => new Distance(m).ToString(MeasurmentSystem.Metric)));
                // 1000 / 0.9144 = 1093.6 yd and 10000 / 1609.344 = 6.21 mil, with one decimal
                // fewer for each power of ten after that.
                Assert.Equal(new[] { "1,093.6 yd", "6.21 mil", "62.1 mil", "621 mil" },
                    new[] { 1000.0, 10000, 100000, 1000000 }.Select(m => new Distance(m).ToString(MeasurmentSystem.USMeasurmentSystem)));
                // The format string picks the unit: 1609.344 m is exactly 1 mil and 1.609 km, each
                // shown with three decimals.
                Assert.Equal("1.000 mil / 1.609 km", string.Format("{0:mil} / {0:km}", new Distance(1609.344)));
                Assert.Equal(1.0, new Distance(0.9144).GetDistanceValue(DistanceUnit.Yard), 9);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GetDistanceMeasuresTheGreatCircle()
        {
            var prague = new GpsCoordinates(50.0755, 14.4378);
            var brno = new GpsCoordinates(49.1951, 16.6068);

            // The two points are about 185 km apart, and the same point twice must give exactly 0.
            Assert.InRange(Distance.GetDistance(prague, brno), 184000, 186000);
            Assert.Equal(0, Distance.GetDistance(prague, prague));
        }

        [Fact]
        public void GetDistanceOfNearlyEqualPointsIsNoNaN()
        {
            // A fixed seed makes the 2000 pairs repeatable. Latitudes stay within ±85°. 1e-9
            // degree of latitude is about 0.11 mm, so each distance must lie between 0 and 1 m,
            // and InRange also fails on NaN.
            var random = new Random(1);
            for (int i = 0; i < 2000; i++)
            {
                var a = new GpsCoordinates(random.NextDouble() * 170 - 85, random.NextDouble() * 360 - 180);
                var b = new GpsCoordinates(a.LatTotalDegree + 1e-9, a.LonTotalDegree);
                Assert.InRange(Distance.GetDistance(a, b), 0, 1);
            }
        }
    }
}
