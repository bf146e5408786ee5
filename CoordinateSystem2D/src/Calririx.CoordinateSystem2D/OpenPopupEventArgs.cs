/*
 * Carries where a popup opens, as a relative point and as a position, plus a panel into which
 * AddCustomContent lets event handlers place extra elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Calririx.CoordinateSystem2D
{
	public class OpenPopupEventArgs : EventArgs
	{
		public OpenPopupEventArgs(Point relative, Point position, Panel customContentDestination)
		{
			RelativePosition = relative;
			Position = position;
			customContent = customContentDestination;
		}

		public Point RelativePosition { get; protected set; }
		public Point Position { get; protected set; }

		Panel customContent;

		public void AddCustomContent(UIElement element)
		{
			customContent.Children.Add(element);
		}
	}
}
