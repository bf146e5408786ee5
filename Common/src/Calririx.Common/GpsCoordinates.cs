/*
 * Holds a latitude and longitude as signed decimal degrees, with south and west negative, and
 * converts them to and from text. TryParse first tries a pattern that needs degree, minute and
 * second marks, then a bare-number pattern. CreateFromRegex turns the named groups into degrees,
 * minutes, seconds and hemisphere flags for the component constructor. The ToString overloads all
 * funnel into one method that prints degrees, degrees and minutes, or degrees, minutes and
 * seconds, with hemisphere letters or signs. The Database region exposes truncated parts of each
 * angle, Area gives the quadrant, and casts to Point put longitude in X and latitude in Y.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Calririx.Common.ValueTypes;
using System.Text.RegularExpressions;

namespace Calririx.Common
{
    /// <summary>
    /// GPS souřadnice
    /// </summary>
    [TypeConverter(typeof(StringValueConverter<GpsCoordinates>))]
    public struct GpsCoordinates: IFormattable
    {
        /// <summary>
        /// Hemisphere letters printed by the direction helpers; South and West are also compared
        /// against when parsing.
        /// </summary>
        private const char North = 'N';
        private const char East = 'E';
        private const char West = 'W';
        private const char South = 'S';

        /// <summary>
        /// Text with explicit marks: ° after degrees, ' after minutes, and " or '' after seconds,
        /// with a hemisphere letter or sign allowed before or after each value, as in N 50° 5' 30"
        /// E 14° 25' 10". Every number group may match empty text, which ToDbl reads as 0.
        /// </summary>
        private const string regEx1 =
            //////////// first
            "^(?<H1>N|S|\\+|-)?\\s*"    //latitude hemisphere
            + "(?<D1>\\d{0,3}(\\.|,)?\\d*)\\s*°\\s*" //dergrees
            + "((?<M1>\\d{0,2}(\\.|,)?\\d*)\\s*'\\s*)?" //minutes
            + "((?<S1>\\d{0,2}(\\.|,)?\\d*)\\s*(\"|'')\\s*)?" //seconds
            + "(?<H1b>N|S|\\+|-)?" //latitude hemisphere

            //////////// second
            + "\\s*(\\s|;|,)*" //separator
            + "(?<H2>W|E|\\+|-)?\\s*" //lontitude hemisphere
            + "(?<D2>\\d{0,3}(\\.|,)?\\d*)\\s*°\\s*" //dergrees
            + "((?<M2>\\d{0,2}(\\.|,)?\\d*)'\\s*\\s*)?" //minutes
            + "((?<S2>\\d{0,2}(\\.|,)?\\d*)\\s*(\"|'')\\s*)?" //seconds
            + "(?<H2b>W|E|\\+|-)?$"; //lontitude hemisphere

        /// <summary>
        /// Fallback for numbers without marks, separated by spaces, ';' or ','; for example,
        /// "50.0833 14.4167" fills only D1 and D2. Only the leading hemisphere may be a sign; a
        /// trailing one must be a letter.
        /// </summary>
        private const string regEx2 =
            //////////// first
            "^(?<H1>N|S|\\+|-)?\\s*"    //latitude hemisphere
            + "(?<D1>\\d{0,3}(\\.|,)?\\d*)\\s*" //dergrees
            + "((?<M1>\\d{0,2}(\\.|,)?\\d*)\\s*" //minutes
            + "((?<S1>\\d{0,2}(\\.|,)?\\d*)\\s*)?)??" //seconds

            //////////// second
            + "(?<H1b>N|S)?(\\s|;|,)*(?<H2>W|E|\\+|-)?\\s*" //lontitude hemisphere
            + "(?<D2>\\d{0,3}(\\.|,)?\\d*)\\s*" //dergrees
            + "((?<M2>\\d{0,2}(\\.|,)?\\d*)\\s*)?" //minutes
            + "((?<S2>\\d{0,2}(\\.|,)?\\d*)\\s*)?(?<H2b>W|E)?$"; //seconds

        /// <summary>
        /// Signed decimal degrees: a negative latitude means south and a negative longitude means
        /// west.
        /// </summary>
        private double latitude;
        private double longtitude;

        /// <summary>
        /// Initializes a new instance of the GpsCoordinates structure.
        /// </summary>
        /// <param name="latitude">Latitude</param>
        /// <param name="longtitude">Lontitude</param>
        public GpsCoordinates(double latitude, double longtitude)
            : this()
        {
            this.latitude = latitude;
            this.longtitude = longtitude;
        }

        /// <summary>
        /// Initializes a new instance of the GpsCoordinates structure.
        /// </summary>
        /// <param name="latDeg">Latitude degress</param>
        /// <param name="latMin">Latitude minutes</param>
        /// <param name="latSec">Latitude seconds</param>
        /// <param name="lonDeg">Longtitude degress</param>
        /// <param name="lonMin">Longtitude minutes</param>
        /// <param name="lonSec">Longtitude seconds</param>
        /// <param name="south">Is south hemisphere</param>
        /// <param name="west">Is west hemisphere</param>
        public GpsCoordinates(double latDeg, double latMin, double latSec,
            double lonDeg, double lonMin, double lonSec, bool south, bool west)
        {
            // Parts are summed before the sign is applied, so they are expected to be
            // non-negative; for example, 50°5'30" gives 50 + 0.0833 + 0.0083 = 50.0917.
            this.latitude = latDeg + latMin / 60d + latSec / 3600d;
            this.longtitude = lonDeg + lonMin / 60d + lonSec / 3600d;

            if (south)
                this.latitude *= -1;

            if (west)
                this.longtitude *= -1;
        }

        /// <summary>
        /// Subtrcat one gps coordinates from another
        /// </summary>
        /// <param name="coordinate1">Coordinte 1</param>
        /// <param name="coordinate2">Coordintat 2</param>
        /// <returns>Distance between</returns>
        public static Distance operator -(GpsCoordinates coordinate1, GpsCoordinates coordinate2)
        {
            // The difference of two points is a Distance built from both, not a coordinate.
            return new Distance(coordinate1, coordinate2);
        }

        #region Database

        /// <summary>
        /// LatDegree
        /// </summary>
        public int LatDegree
        {
            // The cast truncates toward zero, so -50.9 gives -50, and the minute and second parts
            // below keep the sign of the angle.
            get { return (int)this.latitude; }
        }

        public double LatTotalDegree
        {
            get { return this.latitude; }
        }


        public int LatMinutes
        {
            get { return (int)LatTotalMinutes; }
        }

        public double LatTotalMinutes
        {
            // For latitude 50.0917 this is 0.0917 * 60 = 5.5 minutes; for -50.0917 it is -5.5.
            get { return (this.latitude - LatDegree) * 60; }
        }

        public double LatTotalSeconds
        {
            // Seconds left after whole minutes; for 50.0917 that is (5.5 - 5) * 60 = 30.
            get { return ((latitude - LatDegree) * 60 - LatMinutes) * 60; }
        }

        public int LonDegree
        {
            get { return (int)this.longtitude; }
        }

        public double LonTotalDegree
        {
            get { return this.longtitude; }
        }

        public int LonMinutes
        {
            get { return (int)LonTotalMinutes; }
        }

        public double LonTotalMinutes
        {
            // Longitude parts use the same truncating split as the latitude parts above.
            get { return (this.longtitude - LonDegree) * 60; }
        }


        public double LonTotalSeconds
        {
            get { return ((longtitude - LonDegree) * 60 - LonMinutes) * 60; }
        }

        #endregion

        public CardinalDirection Area
        {
            get
            {
                // Starts at SW (0) and ORs in the north and east bits; zero counts as north and
                // east, so (0, 0) is NE.
                CardinalDirection area = CardinalDirection.SW;
                if (this.latitude >= 0)
                    area |= CardinalDirection.NW;
                if (this.longtitude >= 0)
                    area |= CardinalDirection.SE;
                return area;
            }
            private set
            {
                // Keeps each magnitude and only sets its sign from the matching bit.
                if ((value & CardinalDirection.NW) == CardinalDirection.NW)
                    this.latitude = Math.Abs(this.latitude);
                else
                    this.latitude = -Math.Abs(this.latitude);

                if ((value & CardinalDirection.SE) == CardinalDirection.SE)
                    this.longtitude = Math.Abs(this.longtitude);
                else
                    this.longtitude = -Math.Abs(this.longtitude);

            }
        }


        /// <summary>
        /// Converts coordination in string format to GpsCoordination object
        /// </summary>
        /// <param name="input">String in format - 123.243 N 234.32 E</param>
        /// <param name="result">GPsCoordinates</param>
        /// <returns>Success</returns>
        public static bool TryParse(string input, out GpsCoordinates result)
        {
            // Whenever false is returned, result is left as the zero coordinate.
            result = new GpsCoordinates();
            if (string.IsNullOrEmpty(input)) return false;
            input = input.Trim();
            // Checked again because input made only of whitespace becomes empty after trimming.
            if (string.IsNullOrEmpty(input)) return false;

            // The pattern with degree marks goes first; text without ° can only match the second
            // pattern. IgnoreCase lets lowercase n, s, e and w count as hemispheres.
            Regex r = new Regex(regEx1, RegexOptions.IgnoreCase);
            GpsCoordinates value;
            if (ProcessRegEx(r, input, out value))
            {
                result = value;
                return true;
            }

            r = new Regex(regEx2, RegexOptions.IgnoreCase);
            if (ProcessRegEx(r, input, out value))
            {
                result = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts coordination in string format to GpsCoordination object
        /// </summary>
        /// <param name="input">String in format - 123.243 N 234.32 E or 123.234567 234.343239</param>
        /// <returns>GPsCoordinates</returns>
        public static GpsCoordinates Parse(string input)
        {
            GpsCoordinates result;
            // Parse differs from TryParse only by throwing FormatException on failure.
            if (!TryParse(input, out result))
                throw new FormatException("Nepodporovaný formát souřadnic");

            return result;
        }

        private static bool ProcessRegEx(Regex r, string input, out GpsCoordinates value)
        {
            var m = r.Match(input);
            if (m.Success)
            {
                value = CreateFromRegex(m);
                return true;
            }
            // On no match the out value is the zero coordinate, so it is always assigned.
            value = new GpsCoordinates();
            return false;
        }

        private static GpsCoordinates CreateFromRegex(Match match)
        {
            // A hemisphere written before the number wins; the trailing one is used only when the
            // leading one is empty.
            string hemisphere1 = match.Groups["H1"].Value;
            string hemisphere2 = match.Groups["H2"].Value;
            if (string.IsNullOrEmpty(hemisphere1))
                hemisphere1 = match.Groups["H1b"].Value;
            if (string.IsNullOrEmpty(hemisphere2))
                hemisphere2 = match.Groups["H2b"].Value;

            // Each side is read as degrees, minutes and seconds; for example, N 50° 5' 30" yields
            // 50, 5 and 30.
            double deg1 = ToDbl(match, "D1");
            double min1 = ToDbl(match, "M1");
            double sec1 = ToDbl(match, "S1");
            double deg2 = ToDbl(match, "D2");
            double min2 = ToDbl(match, "M2");
            double sec2 = ToDbl(match, "S2");

            // Only S or '-' marks south and only W or '-' marks west; N, E, '+' or no marker all
            // mean positive.
            bool south = (string.Equals(hemisphere1, South.ToString(), StringComparison.OrdinalIgnoreCase) || hemisphere1 == "-");
            bool west = (string.Equals(hemisphere2, West.ToString(), StringComparison.OrdinalIgnoreCase) || hemisphere2 == "-");

            return new GpsCoordinates(deg1, min1, sec1, deg2, min2, sec2, south, west);
        }

        private static double ToDbl(Match match, string groupName)
        {
            Group group = match.Groups[groupName];
            // Unmatched or empty groups count as 0, so missing minutes or seconds add nothing.
            if (!group.Success) return 0;
            if (string.IsNullOrEmpty(group.Value)) return 0;

            double parsed;
            // Tries the current culture first, then the invariant culture with ',' turned into
            // '.', so "50,5" and "50.5" both read as 50.5. Text that fails both becomes 0 instead
            // of failing the parse.
            if (!double.TryParse(group.Value, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed)
                && !double.TryParse(group.Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed)) return 0;
            return parsed;
        }

        /// <summary>
        /// Converts GpsCoordinates to string with default format. CoordinationFormat.Seconds
        /// </summary>
        /// <returns>String with coordinates</returns>
        public override string ToString()
        {
            // Defaults to the seconds format with two decimals, a space separator, letters and the
            // current culture.
            return ToString(CoordinationFormat.Seconds);
        }

        /// <summary>
        /// Converts GpsCoordinates to string
        /// </summary>
        /// <param name="format">String format</param>
        /// <returns>String with coordinates</returns>
        public string ToString(CoordinationFormat format)
        {
            // Decimal places shrink as the last unit gets finer: 5 for degrees, 4 for minutes and
            // 2 for seconds.
            switch (format)
            {
                case CoordinationFormat.Degrees:
                    return ToString(format, " ", 5);
                case CoordinationFormat.Minutes:
                    return ToString(format, " ", 4);
                case CoordinationFormat.Seconds:
                    return ToString(format, " ", 2);
                default:
                    throw new ArgumentOutOfRangeException("format");
            }
        }

        /// <summary>
        /// Converts GpsCoordinates to string
        /// </summary>
        /// <param name="format">String format</param>
        /// <param name="separator">Separator between latitude and longtitude</param>
        /// <param name="decimalPlacesCount">Decimal places count</param>
        /// <returns>String with coordinates</returns>
        public string ToString(CoordinationFormat format, string separator, int decimalPlacesCount)
        {
            return ToString(format, false, separator, decimalPlacesCount, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts GpsCoordinates to string
        /// </summary>
        /// <param name="format">String format</param>
        /// <param name="useSign">True when use '+' or '-' brefore value, false when use 'N'|'S' or 'E'|'W'</param>
        /// <param name="separator">Separator between latitude and longtitude</param>
        /// <param name="decimalPlacesCount">Decimal places count</param>
        /// <returns>String with coordinates</returns>
        public string ToString(CoordinationFormat format, bool useSign, string separator, int decimalPlacesCount, IFormatProvider formatProvider)
        {
            // Standard fixed-point format; for example, F2 prints 30.12 as 30.12 and 30 as 30.00.
            var fmt = "F" + decimalPlacesCount;

            switch (format)
            {
                case CoordinationFormat.Degrees:
                    // Absolute values are printed because the letter or sign prefix already
                    // carries the hemisphere.
                    return string.Format("{0}{1}°{2}{3}{4}°",
                        GetLatCardinalDirectionChar(useSign), Math.Abs(this.LatTotalDegree).ToString(fmt, formatProvider),
                        separator,
                        GetLonCardinalDirectionChar(useSign), Math.Abs(this.LonTotalDegree).ToString(fmt, formatProvider));

                case CoordinationFormat.Minutes:
                    // Splitting after rounding means 50.99999999° at 4 decimals prints 51° 0.0000'
                    // rather than 50° 60.0000'.
                    var latM = SplitRounded(this.latitude, 60, decimalPlacesCount);
                    var lonM = SplitRounded(this.longtitude, 60, decimalPlacesCount);
                    return string.Format("{0}{1}° {2}'{3}{4}{5}° {6}'",
                        GetLatCardinalDirectionChar(useSign), latM[0], latM[2].ToString(fmt, formatProvider),
                        separator,
                        GetLonCardinalDirectionChar(useSign), lonM[0], lonM[2].ToString(fmt, formatProvider));

                case CoordinationFormat.Seconds:
                    // For example, 50.0917° with 2 decimals gives 180330.12 seconds, which splits
                    // into 50°, 5' and 30.12".
                    var latS = SplitRounded(this.latitude, 3600, decimalPlacesCount);
                    var lonS = SplitRounded(this.longtitude, 3600, decimalPlacesCount);
                    return string.Format("{0}{1}° {2}' {3}\"{4}{5}{6}° {7}' {8}\"",
                        GetLatCardinalDirectionChar(useSign), latS[0], latS[1], latS[2].ToString(fmt, formatProvider),
                        separator,
                        GetLonCardinalDirectionChar(useSign), lonS[0], lonS[1], lonS[2].ToString(fmt, formatProvider));

                default:
                    throw new ArgumentException("Unsupported coordination format", "format");
            }
        }

        /// <summary>
        /// Splits the absolute angle into whole degrees, whole minutes and the rest in the last unit (1/60 or 1/3600 of a degree),
        /// rounded to the printed decimals first, so that a rest never prints as 60.
        /// </summary>
        private static double[] SplitRounded(double angle, int unitsPerDegree, int decimalPlacesCount)
        {
            // Math.Round with only a digit count rounds midpoints to even.
            double total = Math.Round(Math.Abs(angle) * unitsPerDegree, decimalPlacesCount);
            double degrees = Math.Floor(total / unitsPerDegree);
            double rest = total - degrees * unitsPerDegree;
            // With 60 units per degree the rest is already in minutes, so the minute slot is 0 and
            // the whole rest goes to the last slot.
            double minutes = unitsPerDegree == 60 ? 0 : Math.Floor(rest / 60);
            return new[] { degrees, minutes, rest - minutes * 60 };
        }

        private char GetLatCardinalDirectionChar(bool useSign)
        {
            if (useSign)
            {
                // Zero counts as positive, matching the rule in Area.
                if (this.latitude >= 0)
                    return '+';
                else
                    return '-';
            }
            else if ((Area & CardinalDirection.NW) == CardinalDirection.NW)
                return North;
            else
                return South;
        }

        private char GetLonCardinalDirectionChar(bool useSign)
        {
            if (useSign)
            {
                // Same zero-is-positive rule as for latitude; the letter branch reads the east bit
                // of Area.
                if (this.longtitude >= 0)
                    return '+';
                else
                    return '-';
            }
            else if ((Area & CardinalDirection.SE) == CardinalDirection.SE)
                return East;
            else
                return West;
        }

        /// <summary>
        /// Converts GpsCoordinates to string
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="formatProvider">The provider to use to format the value.</param>
        /// <returns>String with coordinates</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Codes are read as: a letter, a decimal digit, 's' for signs, then the separator; "g"
            // or null keeps seconds, 1 decimal, letters and a space. ToLower applies to the
            // separator too, so "m3s; " gives minutes, 3 decimals, signs and "; ".
            format = (format ?? "g").ToLower();
            char first = 's';
            int dec = 1;
            string sep = " ";
            bool sign = false;

            if (format != "g")
            {
                if (format.Length >= 1)
                    first = format[0];

                // int.Parse throws FormatException if the second character is not a digit, so only
                // 0 to 9 decimals can be asked for.
                if (format.Length >= 2)
                    dec = int.Parse(format[1].ToString());

                if (format.Length >= 3)
                    sign = (format[2] == 's');

                if (format.Length >= 4)
                    sep = format.Substring(3);
            }

            // Any first character other than m or s, such as d, selects degrees.
            switch (first)
            {
                case 'm':
                    return ToString(CoordinationFormat.Minutes, sign, sep, dec, formatProvider);

                case 's':
                    return ToString(CoordinationFormat.Seconds, sign, sep, dec, formatProvider);
                default:
                    return ToString(CoordinationFormat.Degrees, sign, sep, dec, formatProvider);
            }
        }


        /// <summary>
        /// Converts GpsCoordinates to Point object
        /// </summary>
        /// <param name="gps">GpsCoordinates</param>
        /// <returns>Point</returns>
        public static explicit operator Point(GpsCoordinates gps)
        {
            // X gets longitude and Y gets latitude; the reverse cast below swaps them back.
            return new Point(gps.LonTotalDegree, gps.LatTotalDegree);
        }

        /// <summary>
        /// Converts Point to GpsCoordinates object
        /// </summary>
        /// <param name="point">Point</param>
        /// <returns>GpsCoordinates</returns>
        public static explicit operator GpsCoordinates(Point point)
        {
            return new GpsCoordinates(point.Y, point.X);
        }

        /// <summary>
        /// Comparing function of equals operator
        /// </summary>
        /// <param name="coordinates1">Prvni souřadnice</param>
        /// <param name="coordinates2">Druhé souřadnice</param>
        /// <returns>Jestli se souřad. rovnaji</returns>
        public static bool operator ==(GpsCoordinates coordinates1, GpsCoordinates coordinates2)
        {
            // Exact double comparison, so values that differ only by rounding are unequal.
            return (coordinates1.latitude == coordinates2.latitude && coordinates1.longtitude == coordinates2.longtitude);
        }

        /// <summary>
        /// Comparing function of not equals operator
        /// </summary>
        /// <param name="coordinates1">Prvni souřadnice</param>
        /// <param name="coordinates2">Druhé souřadnice</param>
        /// <returns>Jestli se souřad. nerovnaji</returns>
        public static bool operator !=(GpsCoordinates coordinates1, GpsCoordinates coordinates2)
        {
            return !(coordinates1 == coordinates2);
        }

        public override bool Equals(object obj)
        {
            // Goes through the == operator, so Equals and == always agree.
            return obj is GpsCoordinates && this == (GpsCoordinates)obj;
        }

        public override int GetHashCode()
        {
            // Equal coordinates give equal hashes; swapping latitude and longitude gives the same
            // sum and therefore collides.
            return latitude.GetHashCode() + longtitude.GetHashCode();
        }
    }
}
