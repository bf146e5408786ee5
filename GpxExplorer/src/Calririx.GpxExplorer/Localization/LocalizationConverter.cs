using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Calririx.GpxExplorer.Localization
{
    /// <summary>
    /// Puts the values of the other bindings into the localized format string (the first value), as {Loc key, Binding=...} asks.
    /// </summary>
    public class LocalizationConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] is the localized format and the remaining values fill {0}, {1} and so on.
        /// Example: "{0} of {1}" with 3 and 10 gives "3 of 10".
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string format = values[0] as string;
            // While the format is not a string yet, the target keeps its fallback value.
            if (format == null)
                return DependencyProperty.UnsetValue;

            return string.Format(culture, format, values.Skip(1).ToArray());
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
