/*
 * Turns a PhotoOrientation into a clockwise rotation angle in whole degrees, returned as a boxed
 * int for a binding. It works one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Calririx.CoordinateSystem2D.Layers;

namespace Calririx.GpxExplorer.WPF
{
	public class PhotoOrientationConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			var photoOrientation = ( PhotoOrientation )value;
			// Unknown, None and any value not listed here all give 0, so an unrecognised
			// orientation shows the photo unrotated.
			switch( photoOrientation )
			{
				case PhotoOrientation.Unknown:
					return 0;
				case PhotoOrientation.None:
					return 0;
				case PhotoOrientation.Clockwise90:
					return 90;
				case PhotoOrientation.Degrees180:
					return 180;
				case PhotoOrientation.Clockwise270:
					return 270;
				default:
					return 0;
			}
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			// Always throws, so this converter supports only one-way bindings.
			throw new NotSupportedException();
		}
	}
}
