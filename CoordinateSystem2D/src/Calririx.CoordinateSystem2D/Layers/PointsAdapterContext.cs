/*
 * Keeps one visual element per keyed data point on a canvas and keeps its placement in step with
 * the current view. Each PointInfo stores the point's data-space Position and a Transformed copy
 * from view.Transform. PlacePoint maps Transformed through view.FromInternalToRelative into canvas
 * coordinates. Recalculate only refreshes Transformed, while UpdateView stores the view and
 * re-places every element, so both must run for elements to move. GetNearPoints hit-tests points
 * in those same canvas coordinates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using Calririx.Common.UI;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Canvas = Calririx.Common.UI.Canvas;

namespace Calririx.CoordinateSystem2D.Layers
{
	public class PointsAdapterContext
	{
		/// <summary>
		/// Hit-test distance in the canvas's relative coordinates; a point at exactly this distance
		/// is excluded.
		/// </summary>
		const double hitTestRadius = 10;

		/// <summary>
		/// Keys are the caller's identities for points; each maps to one PointInfo whose Element is
		/// a child of canvas.
		/// </summary>
		Dictionary<object, PointInfo> points = new Dictionary<object, PointInfo>();
		
		public PointsAdapterContext (Canvas canvas, DataTemplate template, DataTemplateSelector templateSelector)
		{
			this.canvas = canvas;
			this.template = template;
			this.templateSelector = templateSelector;
		}
		
		/// <summary>
		/// Adds a point, or for a key already present reuses its element and only updates data,
		/// position and style, so repeated calls never add duplicate children.
		/// </summary>
		public void AddPoint(object key, object data, Point position, object customStyle)
		{
			PointInfo info;
			if (! points.ContainsKey(key)) {
				info = new PointInfo();
				// Data is set before CreateElement so a template selector can see it.
				info.DataObject = data;
				info.Element = CreateElement(info);
				points.Add(key, info);
				canvas.Children.Add(info.Element);
			}
			else {
				info = points[key];
			}
			info.DataObject = data;
			info.Position = position;
			
			// Without a view, Transformed is not refreshed and GetDestinationPosition places the
			// element at (0,0).
			if (view != null) {
				info.Transformed = view.Transform(info.Position);
			}
			
			info.CustomStyle = customStyle;
			PlacePoint(info);
			PointsLayer.SetCustomStyle(info.Element, customStyle);
			info.Element.DataContext = info.DataObject;
		}

		public void SetPosition(object key, Point position)
		{
			if (points.ContainsKey(key)) {
				PointInfo info = points[key];
				info.Position = position;
				if (view != null) {
					info.Transformed = view.Transform(info.Position);
				}
				PlacePoint(info);
			}
		}

		/// <summary>
		/// The key must exist: the Dictionary indexer throws KeyNotFoundException for an unknown
		/// key, whereas SetPosition ignores unknown keys.
		/// </summary>
		public void DeletePoint(object key)
		{
			PointInfo point = points[key];
			points.Remove(key);
			canvas.Children.Remove(point.Element);
		}
		
		public void Clear()
		{
			points.Clear();
			// The canvas is cleared as a whole; PointsLayer gives each context its own new canvas.
			canvas.Children.Clear();
		}

		private Point GetDestinationPosition(PointInfo point)
		{
			if (view == null) {
				return new Point();
			}
			return view.FromInternalToRelative(point.Transformed);
		}
		
		private void PlacePoint(PointInfo point)
		{
			Point destPosition = GetDestinationPosition(point);
			Canvas.SetX(point.Element, destPosition.X);
			Canvas.SetY(point.Element, destPosition.Y);
		}
		
		private void PlaceAllPoints()
		{
			foreach (var point in points) {
				PlacePoint(point.Value);
			}
		}
		
		/// <summary>
		/// The template wins over the selector, and the selector is called with a null container.
		/// If the selector returns null, a 1x1 black rectangle is used.
		/// </summary>
		private FrameworkElement CreateElement(PointInfo point)
		{
			FrameworkElement result;
			DataTemplate selected;
			if (template != null) {
				result = template.LoadContent() as FrameworkElement;
			}
			else if (templateSelector != null && (selected = templateSelector.SelectTemplate(point.DataObject, null)) != null) {
				result = selected.LoadContent() as FrameworkElement;
			}
			else {
				result = new Rectangle {
					Fill = Brushes.Black,
					Width = 1,
					Height = 1
				};
			}
			result.DataContext = point.DataObject;
			return result;
		}

		Canvas canvas;
		ViewInfoBase view;
		DataTemplate template;
		DataTemplateSelector templateSelector;

		/// <summary>
		/// Stores the view for later AddPoint and SetPosition calls and re-places all elements from
		/// their existing Transformed values.
		/// </summary>
		internal void UpdateView(ViewInfoBase view)
		{
			this.view = view;
			PlaceAllPoints();
		}
		
		/// <summary>
		/// Refreshes Transformed for every point from the given view, but moves no element and does
		/// not store the view.
		/// </summary>
		internal void Recalculate(ViewInfoBase view)
		{
			foreach (var point in points) {
				point.Value.Transformed = view.Transform(point.Value.Position);
			}
		}
		
		/// <summary>
		/// Rebuilds every element with the new template choice and reapplies CustomStyle and
		/// placement; the dictionary entries and positions are kept.
		/// </summary>
		internal void SetTemplate(DataTemplate template, DataTemplateSelector selector)
		{
			canvas.Children.Clear();
			this.template = template;
			this.templateSelector = selector;
			
			foreach (var point in points) {
				point.Value.Element = CreateElement(point.Value);
				PointsLayer.SetCustomStyle(point.Value.Element, point.Value.CustomStyle);
				canvas.Children.Add(point.Value.Element);
				PlacePoint(point.Value);
			}
		}
		
		/// <summary>
		/// Returns points within hitTestRadius of a canvas position, nearest first: with points 3,
		/// 7 and 12 units away, the first two come back in that order.
		/// </summary>
		public IEnumerable<PointInfo> GetNearPoints(Point relative)
		{
			var distances = new List<Tuple<PointInfo, double>>();
			foreach (var p in points) {
				var destPos = GetDestinationPosition(p.Value);
				var distance = (relative - destPos).Length;
				if (distance < hitTestRadius) {
					distances.Add(new Tuple<PointInfo, double>(p.Value, distance));
				}
			}
			return distances.OrderBy(p => p.Item2).Select(p => p.Item1);
		}
	}
}
