/*
 * WPF binding converter between a Color and a SolidColorBrush. Convert unboxes the value as a
 * Color, so a null or non-Color value throws. ConvertBack returns null for anything that is not a
 * SolidColorBrush.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Calririx.GpxExplorer.WPF
{
	public class ColorToBrushConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			var color = ( Color )value;
			var brush = new SolidColorBrush( color );
			return brush;
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			var brush = value as SolidColorBrush;
			if( brush == null ) return null;
			return brush.Color;
		}
	}
}
