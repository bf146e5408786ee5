/*
 * Binding converter that ignores the bound value, target type, parameter and culture, returning
 * Visibility.Visible for every input; converting back throws NotImplementedException.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace Calririx.Common
{
	public class StringToVisibilityConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
