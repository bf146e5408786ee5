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
			switch( photoOrientation )
			{
				case PhotoOrientation.Top:
					return 0;
				case PhotoOrientation.TopLeft:
					return 0;
				case PhotoOrientation.RightTop:
					return 90;
				case PhotoOrientation.BottomRight:
					return 180;
				case PhotoOrientation.LeftBottom:
					return 270;
				default:
					return 0;
			}
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			throw new NotSupportedException();
		}
	}
}
