/*
 * Combines multi-binding values with logical AND. A bool false anywhere gives false, while true,
 * non-bool values and an empty array all count as true. Converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace Calririx.GpxExplorer.WPF
{
    public class AndMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            foreach (var value in values)
            {
                if (value is bool && (bool)value == false)
                {
                    return false;
                }
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
