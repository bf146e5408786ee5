/*
 * Lets bindings cross between null and empty values: a null source becomes the default of a
 * value-type target (for example 0 for int). An empty string coming back becomes null for a
 * Nullable<T> source, and other values pass through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Calririx.GpxExplorer.WPF
{
	public class NullableConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				if (!targetType.IsValueType)
					return null;

				return Activator.CreateInstance(targetType);
			}

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string && string.IsNullOrEmpty(value as string) &&
			   targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>))
				return null;

			return value;
		}
	}
}
