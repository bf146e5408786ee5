/*
 * A multi-binding converter that uses only the first bound value, converted to the target type
 * when its TypeDescriptor converter allows it. ConvertBack spreads the single value over every
 * target type and uses a default where no conversion exists.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.ComponentModel;
using Calririx.GpxExplorer.Data;
using Calririx.CoordinateSystem2D;
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.WPF
{
	public class MultiConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// An empty array or a null first value yields null. Later values are ignored.
			if (values.Length == 0 || values[0] == null)
				return null;

			var converter = TypeDescriptor.GetConverter(values[0].GetType());
			if (converter.CanConvertTo(targetType))
				return converter.ConvertTo(values[0], targetType);

			return values[0];
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			object[] objs = new object[targetTypes.Length];

			for (int i = 0; i < targetTypes.Length; i++)
			{
				var type = targetTypes[i];

				var converter = TypeDescriptor.GetConverter(type);
				if (converter.CanConvertFrom(value.GetType()))
					objs[i] = converter.ConvertFrom(value);
				else
					objs[i] = GetDefaultValue(type);
			}

			return objs;
		}

		/// <summary>
		/// Gives null for reference types and a zero-initialised instance for value types, for
		/// example 0 for int or false for bool.
		/// </summary>
		public object GetDefaultValue(Type type)
		{
			if (!type.IsValueType)
				return null;

			return Activator.CreateInstance(type);
		}
	}
}
