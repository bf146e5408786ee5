/*
 * Binds to the runtime Type of a value, giving null for null. It is one-way only, and ConvertBack
 * always throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Calririx.GpxExplorer.WPF
{
    public class GetTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            return value.GetType();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
