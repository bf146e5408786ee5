/*
 * A mutable holder for one plotted point: its data object, raw and transformed positions, custom
 * style and element.
 */
using System.Windows;
namespace Calririx.CoordinateSystem2D.Layers
{
	public class PointInfo
	{
		public object DataObject
		{
			get;
			set;
		}
		public Point Position
		{
			get;
			set;
		}
		public Point Transformed
		{
			get;
			set;
		}
		public object CustomStyle
		{
			get;
			set;
		}
		public FrameworkElement Element
		{
			get;
			set;
		}
	}
}
