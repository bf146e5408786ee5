/*
 * Tests GpsCoordinates parsing and formatting. Parse and TryParse take degree-minute-second,
 * degree-minute and decimal text with either hemisphere letters or signs. ToString renders that
 * text with a chosen format, sign style, separator and decimal count. Further tests cover rounding
 * that carries seconds into minutes and minutes into degrees, a decimal comma read the same under
 * any culture, casts to and from Point, and subtraction that yields a Distance. Only the culture
 * test changes shared state, and it restores CurrentCulture in finally.
 */
using System;
using System.Globalization;
using System.Windows;
using Xunit;

namespace Calririx.Common.Tests
{
    public class GpsCoordinatesTests
    {
        [Fact]
        public void ParsesAndPrintsDegreesMinutesSeconds()
        {
            var c = GpsCoordinates.Parse("N 50° 4' 31.8\" E 14° 26' 16.08\"");

            // 50° 4' 31.8" is 50 + 4/60 + 31.8/3600 = 50 + 0.0666667 + 0.0088333 = 50.0755,
            // compared to 9 decimals.
            Assert.Equal(50.0755, c.LatTotalDegree, 9);
            Assert.Equal(14.4378, c.LonTotalDegree, 9);
            // The arguments here ask for seconds, letters rather than signs, a space between the
            // two axes and 2 decimals on seconds. The expected text has no space after the
            // hemisphere letter, although the input had one.
            Assert.Equal("N50° 4' 31.80\" E14° 26' 16.08\"", c.ToString(CoordinationFormat.Seconds, false, " ", 2, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ParsesTheDocumentedDecimalPairsAsLatitudeAndLongitude()
        {
            // The same pair is written four ways: space, comma plus space, semicolon, and trailing
            // hemisphere letters. A comma followed by a space must act as a separator, not as a
            // decimal comma.
            foreach (var text in new[] { "50.0755 14.4378", "50.0755, 14.4378", "50.0755;14.4378", "50.0755 N 14.4378 E" })
            {
                var c = GpsCoordinates.Parse(text);
                Assert.Equal(50.0755, c.LatTotalDegree, 9);
                Assert.Equal(14.4378, c.LonTotalDegree, 9);
            }
        }

        [Fact]
        public void ParsesHemispheresSignsAndMinutes()
        {
            var south = GpsCoordinates.Parse("S 33° 52.1' W 151° 12.5'");
            // S and W make both values negative: 52.1/60 = 0.868333 gives -33.868333, and 12.5/60
            // = 0.208333 gives -151.208333. Area must then be SW.
            Assert.Equal(-(33 + 52.1 / 60), south.LatTotalDegree, 9);
            Assert.Equal(-(151 + 12.5 / 60), south.LonTotalDegree, 9);
            Assert.Equal(CardinalDirection.SW, south.Area);

            // Bare degrees and minutes with the hemisphere letter after each axis must parse to a
            // value equal to the one above.
            Assert.Equal(south, GpsCoordinates.Parse("33 52.1 S 151 12.5 W"));

            var signed = GpsCoordinates.Parse("-33.5 +151.25");
            Assert.Equal(-33.5, signed.LatTotalDegree, 9);
            Assert.Equal(151.25, signed.LonTotalDegree, 9);

            // Six bare numbers are read as degrees, minutes and seconds per axis: 26/60 +
            // 16.08/3600 = 0.433333 + 0.004467 = 0.4378.
            var spaced = GpsCoordinates.Parse("50 4 31.8 14 26 16.08");
            Assert.Equal(50.0755, spaced.LatTotalDegree, 9);
            Assert.Equal(14.4378, spaced.LonTotalDegree, 9);
        }

        [Fact]
        public void LowerCaseSouthAndWestLetterGiveNegativeValues()
        {
            var c = GpsCoordinates.Parse("s 33.5° w 151.25°");

            Assert.Equal(-33.5, c.LatTotalDegree, 9);
            Assert.Equal(-151.25, c.LonTotalDegree, 9);
        }

        [Fact]
        public void DecimalCommaIsNoThousandsSeparatorInAnyCulture()
        {
            // The invariant culture uses a point for decimals and a comma for groups, so a parse
            // that followed the culture would misread "50,0755". The original culture is put back
            // in finally so later tests are unaffected.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                var c = GpsCoordinates.Parse("50,0755° 14,4378°");

                Assert.Equal(50.0755, c.LatTotalDegree, 9);
                Assert.Equal(14.4378, c.LonTotalDegree, 9);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RejectsTextThatIsNoCoordinate()
        {
            GpsCoordinates c;
            Assert.False(GpsCoordinates.TryParse("", out c));
            Assert.False(GpsCoordinates.TryParse("Prague", out c));
            Assert.Throws<FormatException>(() => GpsCoordinates.Parse("Prague"));
        }

        [Fact]
        public void RoundedMinutesAndSecondsNeverReachSixty()
        {
            // Latitude is 50° 4' 59.999", which rounds to 60.00" at 2 decimals and must carry to
            // 5' 0.00". Longitude 14° 59.99999' rounds up to 15° 0' both as seconds and as
            // 4-decimal minutes.
            var c = new GpsCoordinates(50 + 4 / 60.0 + 59.999 / 3600, -(14 + 59.99999 / 60));

            Assert.Equal("N50° 5' 0.00\" W15° 0' 0.00\"", c.ToString(CoordinationFormat.Seconds, false, " ", 2, CultureInfo.InvariantCulture));
            Assert.Equal("+50° 5.0000'; -15° 0.0000'", c.ToString(CoordinationFormat.Minutes, true, "; ", 4, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void FormatStringChoosesFormatDecimalsSignAndSeparator()
        {
            var c = new GpsCoordinates(-50.0755, 14.4378);

            // As these cases show, the letter picks the format (d degrees, m minutes), the digit
            // the decimals, s signs or n letters, and the rest is the separator. -50.0755 rounds
            // to -50.08 and 14.4378 to 14.44.
            Assert.Equal("-50.08°, +14.44°", c.ToString("d2s, ", CultureInfo.InvariantCulture));
            // 0.0755 × 60 = 4.53 minutes and 0.4378 × 60 = 26.268 minutes.
            Assert.Equal("S50° 4.530' E14° 26.268'", c.ToString("m3n ", CultureInfo.InvariantCulture));
            // A null format gives seconds with one decimal and letters, so 16.08" shows as 16.1".
            Assert.Equal("S50° 4' 31.8\" E14° 26' 16.1\"", c.ToString(null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ConvertsToPointAsLongitudeLatitudeAndSubtractsToDistance()
        {
            var c = new GpsCoordinates(50, 14);
            // The Point cast puts longitude in X and latitude in Y. The reverse cast must restore
            // an equal value.
            Assert.Equal(new Point(14, 50), (Point)c);
            Assert.Equal(c, (GpsCoordinates)new Point(14, 50));

            // One degree of latitude apart, the expected distance is 6378137 × π / 180 ≈
            // 111319.491 m, checked to 3 decimals. Distance is used as a double in this
            // comparison.
            Distance d = new GpsCoordinates(50, 14) - new GpsCoordinates(51, 14);
            Assert.Equal(6378137.0 * Math.PI / 180, d, 3);
        }
    }
}
