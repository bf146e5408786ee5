/*
 * Holds a 2D view as a center in internal coordinates plus separate X and Y zoom factors, and
 * publishes everything derived from it as read-only dependency properties. Whenever Definition
 * changes, or the area's DIP width or height changes, Refresh recomputes the four corners in
 * internal coordinates and, through AxisX and AxisY, in user coordinates, then raises ViewChanged.
 * Internal Y grows upward, while relative (on-screen) Y grows downward from the area's top-left
 * corner. The conversion methods switch between relative, internal and user coordinates using a
 * cached top-left corner. Subclasses decide how a new view is applied by overriding SetView and
 * SetZoom.
 */
using System;
using System.Windows;
using Calririx.Common;

namespace Calririx.CoordinateSystem2D
{
	public abstract class ViewInfoBase : UpdateableObject
	{
		/// <summary>
		/// The default view is center (0,0) with zoom 1 on both axes, and every change of
		/// Definition runs Refresh through DefinitionChanged.
		/// </summary>
		protected static readonly DependencyPropertyKey DefinitionPropertyKey = DependencyProperty.RegisterReadOnly("Definition", typeof(ViewDefinition), typeof(ViewInfoBase), new FrameworkPropertyMetadata(new ViewDefinition(new Point(0, 0), 1, 1)) { PropertyChangedCallback = DefinitionChanged });
		protected static readonly DependencyProperty DefinitionProperty = DefinitionPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey CenterPropertyKey = DependencyProperty.RegisterReadOnly("Center", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty CenterProperty = CenterPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey TopLeftPropertyKey = DependencyProperty.RegisterReadOnly("TopLeft", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty TopLeftProperty = TopLeftPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey TopRightPropertyKey = DependencyProperty.RegisterReadOnly("TopRight", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty TopRightProperty = TopRightPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey BottomLeftPropertyKey = DependencyProperty.RegisterReadOnly("BottomLeft", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty BottomLeftProperty = BottomLeftPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey BottomRightPropertyKey = DependencyProperty.RegisterReadOnly("BottomRight", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		protected static readonly DependencyProperty BottomRightProperty = BottomRightPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey TopRightInternalPropertyKey = DependencyProperty.RegisterReadOnly("TopRightInternal", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty TopRightInternalProperty = TopRightInternalPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey BottomLeftInternalPropertyKey = DependencyProperty.RegisterReadOnly("BottomLeftInternal", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty BottomLeftInternalProperty = BottomLeftInternalPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey TopLeftInternalPropertyKey = DependencyProperty.RegisterReadOnly("TopLeftInternal", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty TopLeftInternalProperty = TopLeftInternalPropertyKey.DependencyProperty;
		private static readonly DependencyPropertyKey BottomRightInternalPropertyKey = DependencyProperty.RegisterReadOnly("BottomRightInternal", typeof(Point), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty BottomRightInternalProperty = BottomRightInternalPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey FromXPropertyKey = DependencyProperty.RegisterReadOnly("FromX", typeof(double), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty FromXProperty = FromXPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey ToXPropertyKey = DependencyProperty.RegisterReadOnly("ToX", typeof(double), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty ToXProperty = ToXPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey FromYPropertyKey = DependencyProperty.RegisterReadOnly("FromY", typeof(double), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty FromYProperty = FromYPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey ToYPropertyKey = DependencyProperty.RegisterReadOnly("ToY", typeof(double), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty ToYProperty = ToYPropertyKey.DependencyProperty;
		[OutsideUpdateable]
		protected static readonly DependencyPropertyKey AxisXPropertyKey = DependencyProperty.RegisterReadOnly("AxisX", typeof(AxisDefinition), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty AxisXProperty = AxisXPropertyKey.DependencyProperty;
		[OutsideUpdateable]
		protected static readonly DependencyPropertyKey AxisYPropertyKey = DependencyProperty.RegisterReadOnly("AxisY", typeof(AxisDefinition), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty AxisYProperty = AxisYPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey LeftToRightPropertyKey = DependencyProperty.RegisterReadOnly("LeftToRight", typeof(double), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty LeftToRightProperty = LeftToRightPropertyKey.DependencyProperty;
		protected static readonly DependencyPropertyKey TopToBottomPropertyKey = DependencyProperty.RegisterReadOnly("TopToBottom", typeof(double), typeof(ViewInfoBase), new PropertyMetadata());
		public static readonly DependencyProperty TopToBottomProperty = TopToBottomPropertyKey.DependencyProperty;
		[OutsideUpdateable]
		protected static readonly DependencyPropertyKey AreaWidthDipPropertyKey = DependencyProperty.RegisterReadOnly("AreaWidthDip", typeof(double), typeof(ViewInfoBase), new PropertyMetadata(0.0, new PropertyChangedCallback(Resized)));
		public static readonly DependencyProperty AreaWidthDipProperty = AreaWidthDipPropertyKey.DependencyProperty;
		[OutsideUpdateable]
		protected static readonly DependencyPropertyKey AreaHeightDipPropertyKey = DependencyProperty.RegisterReadOnly("AreaHeightDip", typeof(double), typeof(ViewInfoBase), new PropertyMetadata(0.0, new PropertyChangedCallback(Resized)));
		public static readonly DependencyProperty AreaHeightDipProperty = AreaHeightDipPropertyKey.DependencyProperty;
		/// <summary>
		/// An immutable view state: the center in internal coordinates and, per axis, the
		/// DIP-per-internal-unit zoom. Setters are private, so a changed view needs a new instance.
		/// </summary>
		public struct ViewDefinition
		{
			/// <summary>
			/// Chaining to this() zero-initialises every field first, so the constructor may assign
			/// the auto-property Center through its setter.
			/// </summary>
			public ViewDefinition(Point center, double zoomX, double zoomY) : this()
			{
				Center = center;
				ZoomX = zoomX;
				ZoomY = zoomY;
			}
			public Point Center { get; private set; }
			double _zoomX;
			public double ZoomX
			{
				get { return _zoomX; }
				private set { _zoomX = value; }
			}
			double _zoomY;
			public double ZoomY
			{
				get { return _zoomY; }
				private set { _zoomY = value; }
			}
		}

		/// <summary>
		/// Cached top-left corner in internal coordinates, set only by Refresh. The
		/// relative/internal conversions all measure from it, so they reflect the last completed
		/// refresh.
		/// </summary>
		Point leftTop;
		/// <summary>
		/// Refresh runs here but returns at once while AxisX or AxisY is still null.
		/// </summary>
		public ViewInfoBase(out SetPropertyHandler updater) : base(out updater, false) { Refresh(); }

		/// <summary>
		/// Half the area in internal units is AreaWidthDip/(2·ZoomX) by AreaHeightDip/(2·ZoomY).
		/// For example, a 200×100 DIP area with zooms 2 and 1 centered on (0,0) gives topLeft
		/// (-50,50), topRight (50,50), bottomLeft (-50,-50) and bottomRight (50,-50), so FromX/ToX
		/// are -50/50 and LeftToRight and TopToBottom are both 100. FromX, FromY, ToX, ToY and the
		/// two extents stay in internal units, while TopLeft through BottomRight are mapped back to
		/// user coordinates.
		/// </summary>
		protected void Refresh()
		{
			// Without both axes nothing is recomputed, no event is raised and leftTop keeps its
			// previous value.
			if (AxisX == null || AxisY == null) return;
			Center = TransformBack(CenterInternal);
			Vector toTopRight = new Vector(AreaWidthDip / (2 * ZoomX), AreaHeightDip / (2 * ZoomY));
			// Top is +Y in internal space, so the vector to the bottom-right corner has a negative
			// Y.
			Vector toBottomRight = new Vector(AreaWidthDip / (2 * ZoomX), -AreaHeightDip / (2 * ZoomY));
			Point topLeft = CenterInternal - toBottomRight;
			Point topRight = CenterInternal + toTopRight;
			Point bottomLeft = CenterInternal - toTopRight;
			Point bottomRight = CenterInternal + toBottomRight;
			TopLeftInternal = topLeft;
			TopRightInternal = topRight;
			BottomLeftInternal = bottomLeft;
			BottomRightInternal = bottomRight;
			TopLeft = TransformBack(topLeft);
			TopRight = TransformBack(topRight);
			BottomLeft = TransformBack(bottomLeft);
			BottomRight = TransformBack(bottomRight);
			FromX = bottomLeft.X;
			FromY = bottomLeft.Y;
			ToX = topRight.X;
			ToY = topRight.Y;
			LeftToRight = topRight.X - topLeft.X;
			TopToBottom = topLeft.Y - bottomLeft.Y;
			// Same point as topLeft, kept in a plain field for the conversion methods.
			leftTop = CenterInternal - new Vector(AreaWidthDip / (2 * ZoomX), -AreaHeightDip / (2 * ZoomY));
			OnViewChanged();
		}

		/// <summary>
		/// Relative points are DIP offsets from the area's top-left, with Y pointing down. With the
		/// Refresh example, relative (100,50) maps to (-50+100/2, 50-50/1) = (0,0), the center.
		/// </summary>
		public Point FromRelativeToInternal(Point relativePoint)
		{
			return new Point(leftTop.X + relativePoint.X / ZoomX, leftTop.Y - relativePoint.Y / ZoomY);
		}

		public double FromRelativeToInternalX(double x)
		{
			return leftTop.X + x / ZoomX;
		}

		public double FromRelativeToInternalY(double y)
		{
			return leftTop.Y - y / ZoomY;
		}

		/// <summary>
		/// Inverse of FromRelativeToInternal: internal (0,0) in that example gives ((0+50)·2,
		/// -(0-50)·1) = (100,50).
		/// </summary>
		public Point FromInternalToRelative(Point internalPoint)
		{
			return new Point((internalPoint.X - leftTop.X) * ZoomX, -(internalPoint.Y - leftTop.Y) * ZoomY);
		}

		public double FromInternalToRelativeX(double x)
		{
			return (x - leftTop.X) * ZoomX;
		}

		public double FromInternalToRelativeY(double y)
		{
			return (-y + leftTop.Y) * ZoomY;
		}

		/// <summary>
		/// Maps internal coordinates back to user coordinates one axis at a time, so both axes must
		/// be set.
		/// </summary>
		public Point TransformBack(Point point)
		{
			return new Point(AxisX.TransformBack(point.X), AxisY.TransformBack(point.Y));
		}

		/// <summary>
		/// User-to-internal mapping through each axis; SetBounds and SetCenter use it before
		/// building a view.
		/// </summary>
		public Point Transform(Point point)
		{
			return new Point(AxisX.Transform(point.X), AxisY.Transform(point.Y));
		}

		/// <summary>
		/// Chains relative to internal, then internal to user; ToRelative runs the reverse chain.
		/// </summary>
		public Point FromRelative(Point point)
		{
			return TransformBack(FromRelativeToInternal(point));
		}

		public Point ToRelative(Point point)
		{
			return FromInternalToRelative(Transform(point));
		}

		/// <summary>
		/// Divides a DIP size by the zoom to get its internal size: 20×10 DIP at zooms 2 and 1 is
		/// 10×10 internal.
		/// </summary>
		public Size GetInternalSize(Size size)
		{
			return new Size(size.Width / ZoomX, size.Height / ZoomY);
		}

		public Size GetDipSize(Size internalSize)
		{
			return new Size(internalSize.Width * ZoomX, internalSize.Height * ZoomY);
		}

		public Point CenterInternal { get { return Definition.Center; } }

		public double ZoomX { get { return Definition.ZoomX; } }

		public double ZoomY { get { return Definition.ZoomY; } }

		/// <summary>
		/// Turns a wanted corner, in internal coordinates, into a center using the new zooms rather
		/// than the current ones. For example, bottom-left (0,0) with zooms 2 and 1 in a 200×100
		/// area gives center (50,50). The other three corner setters flip the signs for their
		/// corner.
		/// </summary>
		public void SetLeftBottomCorner(Point point, double zoomX, double zoomY)
		{
			SetView(point + new Vector(AreaWidthDip / (zoomX * 2), AreaHeightDip / (zoomY * 2)), zoomX, zoomY);
		}

		public void SetLeftTopCorner(Point point, double zoomX, double zoomY)
		{
			SetView(point + new Vector(AreaWidthDip / (zoomX * 2), -AreaHeightDip / (zoomY * 2)), zoomX, zoomY);
		}

		public void SetRightTopCorner(Point point, double zoomX, double zoomY)
		{
			SetView(point + new Vector(-AreaWidthDip / (zoomX * 2), -AreaHeightDip / (zoomY * 2)), zoomX, zoomY);
		}

		public void SetRightBottomCorner(Point point, double zoomX, double zoomY)
		{
			SetView(point + new Vector(-AreaWidthDip / (zoomX * 2), AreaHeightDip / (zoomY * 2)), zoomX, zoomY);
		}

		public void SetZoom(double zoom)
		{
			SetZoom(zoom, zoom);
		}

		/// <summary>
		/// Takes the point in user coordinates, converts it to internal and keeps the current
		/// zooms.
		/// </summary>
		public void SetCenter(Point point)
		{
			SetView(Transform(point), Definition.ZoomX, Definition.ZoomY);
		}

		/// <summary>
		/// Setting this runs DefinitionChanged and so Refresh; being internal, only this assembly
		/// can replace the view directly.
		/// </summary>
		internal ViewDefinition Definition
		{
			get { return (ViewDefinition)GetValue(DefinitionProperty); }
			set { SetValue(DefinitionPropertyKey, value); }
		}

		public Point Center
		{
			get { return (Point)GetValue(CenterProperty); }
			protected set { SetValue(CenterPropertyKey, value); }
		}

		public Point TopLeft
		{
			get { return (Point)GetValue(TopLeftProperty); }
			protected set { SetValue(TopLeftPropertyKey, value); }
		}

		public Point TopRight
		{
			get { return (Point)GetValue(TopRightProperty); }
			protected set { SetValue(TopRightPropertyKey, value); }
		}

		public Point BottomLeft
		{
			get { return (Point)GetValue(BottomLeftProperty); }
			protected set { SetValue(BottomLeftPropertyKey, value); }
		}

		public Point BottomRight
		{
			get { return (Point)GetValue(BottomRightProperty); }
			protected set { SetValue(BottomRightPropertyKey, value); }
		}

		public Point TopRightInternal
		{
			get { return (Point)GetValue(TopRightInternalProperty); }
			protected set { SetValue(TopRightInternalPropertyKey, value); }
		}

		public Point BottomLeftInternal
		{
			get { return (Point)GetValue(BottomLeftInternalProperty); }
			protected set { SetValue(BottomLeftInternalPropertyKey, value); }
		}

		public Point TopLeftInternal
		{
			get { return (Point)GetValue(TopLeftInternalProperty); }
			protected set { SetValue(TopLeftInternalPropertyKey, value); }
		}

		public Point BottomRightInternal
		{
			get { return (Point)GetValue(BottomRightInternalProperty); }
			protected set { SetValue(BottomRightInternalPropertyKey, value); }
		}

		public double FromX
		{
			get { return (double)GetValue(FromXProperty); }
			protected set { SetValue(FromXPropertyKey, value); }
		}

		public double ToX
		{
			get { return (double)GetValue(ToXProperty); }
			protected set { SetValue(ToXPropertyKey, value); }
		}

		public double FromY
		{
			get { return (double)GetValue(FromYProperty); }
			protected set { SetValue(FromYPropertyKey, value); }
		}

		public double ToY
		{
			get { return (double)GetValue(ToYProperty); }
			protected set { SetValue(ToYPropertyKey, value); }
		}

		public AxisDefinition AxisX
		{
			get { return (AxisDefinition)GetValue(AxisXProperty); }
			protected set { SetValue(AxisXPropertyKey, value); }
		}

		public AxisDefinition AxisY
		{
			get { return (AxisDefinition)GetValue(AxisYProperty); }
			protected set { SetValue(AxisYPropertyKey, value); }
		}

		public double LeftToRight
		{
			get { return (double)GetValue(LeftToRightProperty); }
			protected set { SetValue(LeftToRightPropertyKey, value); }
		}

		public double TopToBottom
		{
			get { return (double)GetValue(TopToBottomProperty); }
			protected set { SetValue(TopToBottomPropertyKey, value); }
		}

		public double AreaWidthDip
		{
			get { return (double)GetValue(AreaWidthDipProperty); }
			protected set { SetValue(AreaWidthDipPropertyKey, value); }
		}

		public double AreaHeightDip
		{
			get { return (double)GetValue(AreaHeightDipProperty); }
			protected set { SetValue(AreaHeightDipPropertyKey, value); }
		}

		/// <summary>
		/// ViewChanged fires on each Refresh that gets past the axis check, so also on each
		/// animation frame. ChangeCompleted marks the end of a change: after a resize, an instant
		/// view change in a subclass or a stopped animation.
		/// </summary>
		public event EventHandler<EventArgs> ViewChanged;
		public event EventHandler<EventArgs> TransformationChanged;
		public event EventHandler<EventArgs> ChangeCompleted;


		/// <summary>
		/// Receives the center in internal coordinates; the corner setters and SetCenter all go
		/// through it.
		/// </summary>
		protected abstract void SetView(Point center, double zoomX, double zoomY);
		public abstract void SetZoom(double zoomX, double zoomY);

		#region Dependency properties changed handlers

		/// <summary>
		/// Static callback shared by both area sizes; sender is the instance whose size changed.
		/// </summary>
		static void Resized(object sender, DependencyPropertyChangedEventArgs args)
		{
			ViewInfoBase self = sender as ViewInfoBase;
			self.Refresh();
			self.OnChangeCompleted();
		}

		static void DefinitionChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			(sender as ViewInfoBase).Refresh();
		}

		#endregion

		/// <summary>
		/// Handlers are checked for null, so raising with no subscribers does nothing.
		/// </summary>
		protected void OnViewChanged()
		{
			if (ViewChanged != null)
				ViewChanged(this, EventArgs.Empty);
		}
		protected void OnTransformationChanged()
		{
			if (TransformationChanged != null)
				TransformationChanged(this, EventArgs.Empty);
		}
		protected void OnChangeCompleted()
		{
			if (ChangeCompleted != null)
				ChangeCompleted(this, EventArgs.Empty);
		}
	}
}
