/*
 * Draws a value ruler for the range From..To along the element's long side, horizontally or
 * vertically, with tick marks, scaled text labels and a corner caption. OnRender asks the attached
 * AxisDefinition for labels spaced at least MinLabelWidth pixels apart. It draws a tick for each
 * label, then gives each Big or Large label the room halfway to its neighbours and scales its text
 * to fit that room. GetWidth and GetHeight swap the element's sizes in vertical mode, so one set
 * of drawing code serves both orientations; vertical positions are mirrored so values grow upward.
 * After drawing, a bubbling LabelsGenerated event passes the label set to containers, and a new
 * definition's RedrawRequired event is wired to repaint the axis.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Calririx.CoordinateSystem2D
{
    public class Axis : FrameworkElement
    {
        #region Drawing

        /// <summary>
        /// Renders the axis in a single pass over the labels. Each Big or Large label's text is
        /// drawn only when the next one is reached, because its right bound is the midpoint to that
        /// next label. For example, big labels at pixels 20, 100 and 180 on a 200-pixel axis get
        /// the ranges 0..60, 60..140 and 140..200.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The background is filled before the definition check, so an axis with no definition
            // still shows it.
            drawingContext.DrawRectangle(Background, null, new Rect(0, 0, ActualWidth, ActualHeight));
            var definition = Definition;
            if (definition == null)
                return;
            // Value units per pixel; for example, From 0, To 100 and a width of 200 give 0.5.
            var relativeWidth = ((To - From) / GetWidth());
            // Converts the minimum label width, plus a margin on each side, into value units; with
            // the defaults and the example above this is 0.5 * 37 = 18.5.
            var info = definition.GetAxisLabels(From, To, relativeWidth * (this.MinLabelWidth + LabelsMargin * 2));
            double labelFrom = 0;
            double labelToRel = 0;
            double labelValue = 0;
            bool labelBold = false;
            string labelText = null;
            bool firstLabel = true;
            double relValue = 0;
            foreach (var label in info.Labels)
            {
                relValue = ToRelative(label.Value);
                if (label.Size == LabelSize.Big || label.Size == LabelSize.Large)
                {
                    DrawValue(relValue, label.Size, drawingContext);
                    // Midpoint between the previous big label and this one, which becomes the
                    // right bound of the previous label and the left bound of this one.
                    labelToRel = labelValue + (relValue - labelValue) / 2;
                    if (firstLabel)
                    {
                        // The first big label has no predecessor, so its room starts at the axis
                        // origin; labelText is still null here, so the call below draws nothing.
                        labelToRel = 0;
                    }
                    ProcessPreviousLable(labelFrom, labelToRel, labelValue, labelText, labelBold, drawingContext);
                    labelText = label.Text;
                    labelValue = relValue;
                    labelFrom = labelToRel;
                    labelBold = label.Size == LabelSize.Large;
                    firstLabel = false;
                }
                else
                {
                    DrawValue(relValue, label.Size, drawingContext);
                }
            }
            // Flushes the last pending big label, whose room extends to the end of the axis.
            ProcessPreviousLable(labelFrom, GetWidth(), labelValue, labelText, labelBold, drawingContext);
            DrawCaption(info.Caption, drawingContext);

            // Raised on every render, after drawing, with the labels just used.
            OnLabelsGenerated(info);
        }


        /// <summary>
        /// Scales the caption to at most a quarter of the axis length and to the band beside the
        /// ruler, and never enlarges it past its natural size. It is skipped when there is no room,
        /// for example when the element is thinner than RulerHeight.
        /// </summary>
        private void DrawCaption(string caption, DrawingContext drawingContext)
        {
            FormattedText text;
                var typeface = new Typeface(TextBlock.GetFontFamily(this), FontStyles.Normal, FontWeights.Normal,
                                            FontStretches.Normal);
                text = new FormattedText(caption, 
                    CultureInfo.CurrentCulture, FlowDirection,
                    typeface, TextBlock.GetFontSize(this), CaptionBrush);
            var scaleW = GetWidth() / 4 / text.Width;
            var scaleH = (GetHeight() - RulerHeight) / text.Height;
            var scale = Math.Min(scaleW, scaleH);
            scale = Math.Min(scale, 1);
            if (scale <= 0)
            {
                return;
            }
            if (Orientation == AxisOrientation.Horizontal)
            {
                // Scaling about the bottom-right corner keeps the caption anchored to that corner
                // whatever the scale.
                drawingContext.PushTransform(new ScaleTransform(scale, scale, GetWidth(), GetHeight()));
                var origin = new Point(GetWidth() - text.Width, GetHeight() - text.Height);
                drawingContext.DrawRectangle(CaptionBackground, null,
                                             new Rect(origin.X, origin.Y, text.Width, text.Height));
                drawingContext.DrawText(text, origin);
                drawingContext.Pop();
            }
            else
            {
                // The scaled caption's half-height and half-width serve as the pivot. Centring the
                // text there and rotating it places the rotated box in the top-left corner.
                var xOrigin = text.Height/2*scale;
                var yOrigin = text.Width/2 * scale;
                drawingContext.PushTransform(new ScaleTransform(scale, scale, xOrigin, yOrigin));
                drawingContext.PushTransform(new RotateTransform(verticalTextAngle, xOrigin, yOrigin));
                var origin = new Point(xOrigin-text.Width/2, yOrigin-text.Height/2);
                drawingContext.DrawRectangle(CaptionBackground, null,
                                             new Rect(origin.X, origin.Y, text.Width, text.Height));
                drawingContext.DrawText(text, origin);
                drawingContext.Pop();
                // One Pop for each of the two pushed transforms; an unbalanced stack would
                // transform everything drawn afterward.
                drawingContext.Pop();
            }
        }

        /// <summary>
        /// A label centred on its tick may use twice the smaller distance to either bound, after
        /// LabelsMargin is subtracted, so it fits on both sides. Null or empty text draws nothing.
        /// </summary>
        private void ProcessPreviousLable(double from, double to, double value, string text, bool bold, DrawingContext context)
        {
            if (!String.IsNullOrEmpty(text))
            {
                DrawLabel(value, 2 * Math.Min(value - from - LabelsMargin, to - value - LabelsMargin),
                    text, bold,
                          context);
            }
        }

        /// <summary>
        /// Maps a value to a pixel offset along the axis: From maps to 0 and To to GetWidth(). For
        /// example, From 0, To 100 and width 200 put 25 at 50.
        /// </summary>
        private double ToRelative(double value)
        {
            var relativeWidth = ((To - From) / GetWidth());
            return ((value - From) / relativeWidth);
        }

        private void RenderRequired(object sender, EventArgs args)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Length of the axis in pixels: the element width when horizontal and the height when
        /// vertical.
        /// </summary>
        private double GetWidth()
        {
            return Orientation == AxisOrientation.Horizontal ? ActualWidth : ActualHeight;
        }

        /// <summary>
        /// Depth of the axis across its length, which holds the ruler band and the label band.
        /// </summary>
        private double GetHeight()
        {
            return Orientation == AxisOrientation.Horizontal ? ActualHeight : ActualWidth;
        }

        /// <summary>
        /// Tick length grows with label size: Small is half of RulerHeight, Medium three quarters,
        /// and Big and Large the full height. Each size has its own reused pen, and its thickness
        /// and brush are reassigned on every call so that property changes take effect.
        /// </summary>
        private void DrawValue(double relativeValue, LabelSize size, DrawingContext context)
        {
            Pen pen;
            double height;
            switch (size)
            {
                case LabelSize.Small:
                    pen4.Thickness = RulerThickness;
                    pen4.Brush = RulerBrush4;
                    pen = pen4;
                    height = RulerHeight / 2;
                    break;
                case LabelSize.Medium:
                    pen3.Thickness = RulerThickness;
                    pen3.Brush = RulerBrush3;
                    pen = pen3;
                    height = 3 * RulerHeight / 4;
                    break;
                case LabelSize.Big:
                    pen2.Thickness = RulerThickness;
                    pen2.Brush = RulerBrush2;
                    pen = pen2;
                    height = RulerHeight;
                    break;
                case LabelSize.Large:
                    pen1.Thickness = RulerThickness;
                    pen1.Brush = RulerBrush1;
                    pen = pen1;
                    height = RulerHeight;
                    break;
                default:
                    // Any LabelSize outside the four handled values aborts rendering.
                    throw new ArgumentException("Size");
            }
            if (Orientation == AxisOrientation.Horizontal)
            {
                // Horizontal ticks hang down from the top edge.
                context.DrawLine(pen, new Point(relativeValue, 0), new Point(relativeValue, height));
            }
            else
            {
                // Vertical ticks reach leftward from the right edge, and y is mirrored so that
                // From sits at the bottom.
                context.DrawLine(pen, new Point(GetHeight() - height, GetWidth() - relativeValue), new Point(GetHeight(), GetWidth() - relativeValue));
            }
        }

        /// <summary>
        /// The text scale is the smaller of the fit to the allotted width and the fit to the band
        /// beside the ruler, capped by MaxFontZoom. A label below MinFontZoom is skipped, and so is
        /// a negative width left when the margin exceeds the room.
        /// </summary>
        private void DrawLabel(double relativeValue, double textWidth, string text, bool bold, DrawingContext context)
        {
            var typeface = new Typeface(TextBlock.GetFontFamily(this), FontStyles.Normal, bold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
            var formatedtext = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection, typeface, TextBlock.GetFontSize(this), Foreground);
            var scaleW = textWidth / formatedtext.Width;
            var scaleH = (GetHeight() - RulerHeight) / formatedtext.Height;
            var scale = Math.Min(scaleW, scaleH);
            scale = Math.Min(MaxFontZoom, scale);
            if (scale < MinFontZoom)
            {
                return;
            }
            if (Orientation == AxisOrientation.Horizontal)
            {
                // Centred on the tick, in the middle of the band below the ruler.
                DrawTextHorizontal(formatedtext, new Point(relativeValue, RulerHeight + (GetHeight() - RulerHeight) / 2), scale, context);
            }
            else
            {
                // Centred on the tick, in the middle of the band left of the ruler.
                DrawTextVertical(formatedtext, new Point((GetHeight() - RulerHeight) / 2, GetWidth() - relativeValue), scale, context);
            }
        }

        /// <summary>
        /// Scales and then rotates about the label centre, so the text stays centred on its tick
        /// and reads bottom to top.
        /// </summary>
        private void DrawTextVertical(FormattedText text, Point point, double scale, DrawingContext context)
        {
            context.PushTransform(new ScaleTransform(scale, scale, point.X, point.Y));
            context.PushTransform(new RotateTransform(verticalTextAngle, point.X, point.Y));
            context.DrawText(text, new Point(point.X - text.Width / 2, point.Y - text.Height / 2));
            context.Pop();
            context.Pop();
        }

        private void DrawTextHorizontal(FormattedText text, Point point, double scale, DrawingContext context)
        {
            context.PushTransform(new ScaleTransform(scale, scale, point.X, point.Y));
            context.DrawText(text, new Point(point.X - text.Width / 2, point.Y - text.Height / 2));
            context.Pop();
        }

        #endregion

        #region Dependency Properties

        public AxisDefinition Definition
        {
            get { return (AxisDefinition)GetValue(DefinitionProperty); }
            set { SetValue(DefinitionProperty, value); }
        }

        public static readonly DependencyProperty DefinitionProperty
            = DependencyProperty.Register("Definition",
            typeof(AxisDefinition),
            typeof(Axis),
            new PropertyMetadata(null, DefinitionChanged));

        /// <summary>
        /// Moves the RedrawRequired subscription from the old definition to the new one, so only
        /// the current definition triggers repaints. Definition is not registered with
        /// AffectsRender, so the visual is invalidated here.
        /// </summary>
        private static void DefinitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = d as Axis;
            var oldDef = e.OldValue as AxisDefinition;
            if (oldDef != null)
            {
                oldDef.RedrawRequired -= axis.RenderRequired;
            }
            var definition = e.NewValue as AxisDefinition;
            if (definition != null)
            {
                definition.RedrawRequired += axis.RenderRequired;
            }
            axis.InvalidateVisual();
        }

        public double From
        {
            get { return (double)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public static readonly DependencyProperty FromProperty
            = DependencyProperty.Register("From",
            typeof(double),
            typeof(Axis), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double To
        {
            get { return (double)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        public static readonly DependencyProperty ToProperty
            = DependencyProperty.Register("To",
            typeof(double),
            typeof(Axis), new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Depth of the tick band. Labels and the caption use the remaining depth, so values at or
        /// above the element's depth leave them no room.
        /// </summary>
        public double RulerHeight
        {
            get { return (double)GetValue(RulerHeightProperty); }
            set { SetValue(RulerHeightProperty, value); }
        }

        public static readonly DependencyProperty RulerHeightProperty =
            DependencyProperty.Register("RulerHeight", typeof(double), typeof(Axis), new FrameworkPropertyMetadata(15.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double RulerThickness
        {
            get { return (double)GetValue(RulerThicknessProperty); }
            set { SetValue(RulerThicknessProperty, value); }
        }

        public static readonly DependencyProperty RulerThicknessProperty =
            DependencyProperty.Register("RulerThickness", typeof(double), typeof(Axis), new FrameworkPropertyMetadata(2.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// RulerBrush1 through RulerBrush4 colour Large, Big, Medium and Small ticks, in that
        /// order.
        /// </summary>
        public Brush RulerBrush1
        {
            get { return (Brush)GetValue(RulerBrush1Property); }
            set { SetValue(RulerBrush1Property, value); }
        }

        public static readonly DependencyProperty RulerBrush1Property =
            DependencyProperty.Register("RulerBrush1", typeof(Brush), typeof(Axis), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush RulerBrush2
        {
            get { return (Brush)GetValue(RulerBrush2Property); }
            set { SetValue(RulerBrush2Property, value); }
        }

        public static readonly DependencyProperty RulerBrush2Property =
            DependencyProperty.Register("RulerBrush2", typeof(Brush), typeof(Axis), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// One pen per tick size, shared across renders and restyled in DrawValue.
        /// </summary>
        Pen pen1 = new Pen();
        Pen pen2 = new Pen();
        Pen pen3 = new Pen();
        Pen pen4 = new Pen();

        public Brush RulerBrush3
        {
            get { return (Brush)GetValue(RulerBrush3Property); }
            set { SetValue(RulerBrush3Property, value); }
        }

        public static readonly DependencyProperty RulerBrush3Property =
            DependencyProperty.Register("RulerBrush3", typeof(Brush), typeof(Axis), new FrameworkPropertyMetadata(Brushes.DarkGray, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush RulerBrush4
        {
            get { return (Brush)GetValue(RulerBrush4Property); }
            set { SetValue(RulerBrush4Property, value); }
        }

        public static readonly DependencyProperty RulerBrush4Property =
            DependencyProperty.Register("RulerBrush4", typeof(Brush), typeof(Axis), new FrameworkPropertyMetadata(Brushes.Gray, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Minimum label spacing in pixels, before LabelsMargin is added on both sides; OnRender
        /// converts it to value units for the definition.
        /// </summary>
        public double MinLabelWidth
        {
            get { return (double)GetValue(MinLabelWidthProperty); }
            set { SetValue(MinLabelWidthProperty, value); }
        }

        public static readonly DependencyProperty MinLabelWidthProperty =
            DependencyProperty.Register("MinLabelWidth", typeof(double), typeof(Axis), new FrameworkPropertyMetadata(37.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double MinFontZoom
        {
            get { return (double)GetValue(MinFontZoomProperty); }
            set { SetValue(MinFontZoomProperty, value); }
        }

        public static readonly DependencyProperty MinFontZoomProperty =
            DependencyProperty.Register("MinFontZoom", typeof(double), typeof(Axis), new FrameworkPropertyMetadata(0.1, FrameworkPropertyMetadataOptions.AffectsRender));

        public double MaxFontZoom
        {
            get { return (double)GetValue(MaxFontZoomProperty); }
            set { SetValue(MaxFontZoomProperty, value); }
        }

        /// <summary>
        /// The default of double.MaxValue leaves labels limited only by the space available.
        /// </summary>
        public static readonly DependencyProperty MaxFontZoomProperty =
            DependencyProperty.Register("MaxFontZoom", typeof(double),
                typeof(Axis), new FrameworkPropertyMetadata(double.MaxValue, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gap kept clear on each side of a label within its room; it also widens the requested
        /// label spacing.
        /// </summary>
        public double LabelsMargin
        {
            get { return (double)GetValue(LabelsMarginProperty); }
            set { SetValue(LabelsMarginProperty, value); }
        }

        public static readonly DependencyProperty LabelsMarginProperty =
            DependencyProperty.Register("LabelsMargin", typeof(double), typeof(Axis), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public AxisOrientation Orientation
        {
            get { return (AxisOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(AxisOrientation), typeof(Axis), new FrameworkPropertyMetadata(AxisOrientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender));


        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public static readonly DependencyProperty ForegroundProperty =
            TextBlock.ForegroundProperty.AddOwner(typeof(Axis), new FrameworkPropertyMetadata { AffectsRender = true });

        public Brush CaptionBrush
        {
            get { return (Brush)GetValue(CaptionBrushProperty); }
            set { SetValue(CaptionBrushProperty, value); }
        }

        public static readonly DependencyProperty CaptionBrushProperty =
            DependencyProperty.Register("CaptionBrush", typeof(Brush), typeof(Axis), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush CaptionBackground
        {
            get { return (Brush)GetValue(CaptionBackgroundProperty); }
            set { SetValue(CaptionBackgroundProperty, value); }
        }

        /// <summary>
        /// By default a mostly opaque white, so the caption stays readable over ticks drawn beneath
        /// it.
        /// </summary>
        public static readonly DependencyProperty CaptionBackgroundProperty =
            DependencyProperty.Register("CaptionBackground", typeof(Brush), typeof(Axis), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(200,255,255,255)), FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public static readonly DependencyProperty BackgroundProperty =
            Control.BackgroundProperty.AddOwner(typeof(Axis), new FrameworkPropertyMetadata { AffectsRender = true });

        #endregion

        #region Events

        /// <summary>
        /// Bubbles, so containers of the axis can react to the labels it produced.
        /// </summary>
        public static readonly RoutedEvent LabelsGeneratedEvent =
            EventManager.RegisterRoutedEvent("LabelsGenerated", RoutingStrategy.Bubble, typeof(LabelsGeneratedHandler), typeof(Axis));

        public event LabelsGeneratedHandler LabelsGenerated
        {
            add
            {
                base.AddHandler(LabelsGeneratedEvent, value);
            }
            remove
            {
                base.RemoveHandler(LabelsGeneratedEvent, value);
            }
        }

        private void OnLabelsGenerated(GetAxisLabelsResult labels)
        {
            RaiseEvent(new LabelsGeneratedEventArgs(Orientation, labels) { RoutedEvent = LabelsGeneratedEvent });
        }

        #endregion

        /// <summary>
        /// Rotation used for vertical text and captions.
        /// </summary>
        private static readonly double verticalTextAngle = 270;
    }
    /// <summary>
    /// Carries the orientation so that a handler receiving events from several axes can tell them
    /// apart.
    /// </summary>
    public class LabelsGeneratedEventArgs : RoutedEventArgs
    {
        public AxisOrientation Orientation { get; protected set; }
        public GetAxisLabelsResult Labels { get; protected set; }
        public LabelsGeneratedEventArgs(AxisOrientation orientation, GetAxisLabelsResult labels) : base()
        {
            Orientation = orientation;
            Labels = labels;
        }
    }
}
