/*
 * One-way binding converter that turns a bool into a list selection mode: true gives Multiple,
 * while false or null gives Extended.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace Calririx.GpxExplorer.WPF
{
	public class BoolToMultipleSelectionModeConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return SelectionMode.Extended;
			}

			// A non-null value that is not a bool makes this cast throw InvalidCastException.
			if ((bool)value)
			{
				return SelectionMode.Multiple;
			}
			return SelectionMode.Extended;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
