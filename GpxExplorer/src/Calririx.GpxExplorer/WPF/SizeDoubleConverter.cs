/*
 * Binds a Size through its Width and turns a double back into a square Size, so 12 becomes 12 by
 * 12; inputs of other types make the casts throw.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Calririx.GpxExplorer.WPF
{
	public class SizeDoubleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ((Size)value).Width;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double d = (double)value;
			return new Size(d, d);
		}
	}
}
