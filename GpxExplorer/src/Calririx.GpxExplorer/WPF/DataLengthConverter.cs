/*
 * Formats a byte count in binary units, prefixed by the optional converter parameter. Converting
 * back is unsupported.
 */
using System;
using System.Windows.Data;

namespace Calririx.GpxExplorer.WPF
{
    public class DataLengthConverter : IValueConverter
    {
        String[] units = new String[] { "B", "kB", "MB", "GB", "TB", "PB" };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var len = (Int64)value;

            Int32 unit = 0;

            if (len == 0)
            {
                unit = 0;
            }
            else
            {
                // The unit index is floor(log2(len) / 10). For 1536, log2 is about 10.58, giving
                // unit 1, and 1536 / 1024 prints "1.5 kB". Counts beyond the PB range stay in PB.
                unit = (Int32)Math.Floor((Math.Log10(len) / Math.Log10(2)) / 10);
            }

            if (unit >= units.Length)
            {
                unit = units.Length - 1;
            }

            return String.Format("{2}{0:0.##} {1}", len / Math.Pow(2, unit * 10), units[unit], parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
