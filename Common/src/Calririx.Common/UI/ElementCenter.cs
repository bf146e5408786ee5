/*
 * Describes a center position as a number that is either absolute or a fraction, optionally
 * measured from the opposite side, and converts it to and from text. Parse and ToString mirror
 * each other: text such as "_25%" parses to opposite side, relative and 0.25, and formats back to
 * the same text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Globalization;

namespace Calririx.Common.UI
{
    [TypeConverter(typeof(ElementCenterConverter))]
    public struct ElementCenter
    {
        public ElementCenter(bool relative, bool fromOppositeSide, double value) : this()
        {
            Relative = relative;
            FromOppositeSide = fromOppositeSide;
            Value = value;
        }

        public bool Relative { get; private set; }
        public bool FromOppositeSide { get; private set; }
        public double Value { get; private set; }

        public static ElementCenter Parse(string input, IFormatProvider formatProvider)
        {
            bool relative = false;
            bool fromOppositeSide = false;

            // Whitespace is stripped first, so " _ 25 % " reads like "_25%"; empty text yields the
            // default value: absolute, same side, 0.
            input = Regex.Replace(input, @"\s", "");

            if (String.IsNullOrEmpty(input))
            {
                return new ElementCenter();
            }

            if (input.First() == '_')
            {
                fromOppositeSide = true;
                input = input.Substring(1, input.Length - 1);
            }

            if (input.LastOrDefault() == '%')
            {
                relative = true;
                input = input.Substring(0, input.Length - 1);
            }

            double parsedDouble;
            bool success = Double.TryParse(input, NumberStyles.Any, formatProvider, out parsedDouble);
            // A lone prefix or suffix such as "_" or "%" leaves nothing to parse and ends here
            // with a FormatException.
            if (!success)
            {
                throw new FormatException();
            }

            if (relative)
            {
                parsedDouble /= 100.0;
            }

            return new ElementCenter(relative, fromOppositeSide, parsedDouble);
        }

        public override string ToString()
        {
            return ToString(CultureInfo.CurrentCulture);
        }

        public string ToString(IFormatProvider format)
        {
            return String.Format("{0}{1}{2}", FromOppositeSide ? "_" : String.Empty, Relative ? (Value * 100.0).ToString(format) : Value.ToString(format), Relative ? "%" : String.Empty);
        }
    }

    
}
