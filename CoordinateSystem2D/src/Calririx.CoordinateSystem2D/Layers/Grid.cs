/*
 * A chart layer that draws a grid through a single GridVisual and passes it three kinds of input:
 * pens, the view and axis labels. Each axis has four pen levels, stored as dependency properties.
 * Any pen change sends a complete new GridPens snapshot to the visual. The layer listens for
 * Axis.LabelsGeneratedEvent on its context's parent area and sends each label set to the X or Y
 * side of the visual, chosen by axis orientation. View changes are passed straight through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calririx.Common;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class Grid : LayerBase
    {
        public static readonly DependencyProperty PenXLargeProperty =
            DependencyProperty.Register("PenXLarge", typeof(Pen), typeof(Grid), new UIPropertyMetadata(new Pen(Brushes.Black, 1.5), PensChanged));

        public static readonly DependencyProperty PenXBigProperty =
            DependencyProperty.Register("PenXBig", typeof(Pen), typeof(Grid), new UIPropertyMetadata(new Pen(Brushes.Gray, 1), PensChanged));

        public static readonly DependencyProperty PenXMediumProperty =
            DependencyProperty.Register("PenXMedium", typeof(Pen), typeof(Grid), new UIPropertyMetadata(new Pen(Brushes.LightGray, 0.5), PensChanged));

        /// <summary>
        /// The smallest X level is the only X pen without a default; it stays null until it is set.
        /// </summary>
        public static readonly DependencyProperty PenXSmallProperty =
            DependencyProperty.Register("PenXSmall", typeof(Pen), typeof(Grid), new UIPropertyMetadata(null, PensChanged));



        public static readonly DependencyProperty PenYLargeProperty =
            DependencyProperty.Register("PenYLarge", typeof(Pen), typeof(Grid), new UIPropertyMetadata(new Pen(Brushes.Black, 1.5), PensChanged));

        public static readonly DependencyProperty PenYBigProperty =
            DependencyProperty.Register("PenYBig", typeof(Pen), typeof(Grid), new UIPropertyMetadata(new Pen(Brushes.Gray, 1), PensChanged));

        public static readonly DependencyProperty PenYMediumProperty =
            DependencyProperty.Register("PenYMedium", typeof(Pen), typeof(Grid), new UIPropertyMetadata(new Pen(Brushes.LightGray, 0.5), PensChanged));

        /// <summary>
        /// Like PenXSmall, the smallest Y level defaults to null.
        /// </summary>
        public static readonly DependencyProperty PenYSmallProperty =
            DependencyProperty.Register("PenYSmall", typeof(Pen), typeof(Grid), new UIPropertyMetadata(null, PensChanged));

        /// <summary>
        /// Created once in the constructor and never replaced; Content returns this same instance
        /// for the layer's whole life.
        /// </summary>
        private GridVisual visual;

        public Grid()
        {
            // At construction no pen has been set, so the visual starts with the registered
            // defaults (null for both Small levels).
            this.visual = new GridVisual(CreateGridPens());
        }

        public override FrameworkElement Content
        {
            get
            {
                return this.visual;
            }
        }

        public override FrameworkElement MenuContent
        {
            get
            {
                // No menu content is supplied for this layer.
                return null;
            }
        }

        public Pen PenXLarge
        {
            get { return (Pen)GetValue(PenXLargeProperty); }
            set { SetValue(PenXLargeProperty, value); }
        }

        public Pen PenXBig
        {
            get { return (Pen)GetValue(PenXBigProperty); }
            set { SetValue(PenXBigProperty, value); }
        }

        public Pen PenXMedium
        {
            get { return (Pen)GetValue(PenXMediumProperty); }
            set { SetValue(PenXMediumProperty, value); }
        }

        public Pen PenXSmall
        {
            get { return (Pen)GetValue(PenXSmallProperty); }
            set { SetValue(PenXSmallProperty, value); }
        }

        public Pen PenYLarge
        {
            get { return (Pen)GetValue(PenYLargeProperty); }
            set { SetValue(PenYLargeProperty, value); }
        }

        public Pen PenYBig
        {
            get { return (Pen)GetValue(PenYBigProperty); }
            set { SetValue(PenYBigProperty, value); }
        }

        public Pen PenYMedium
        {
            get { return (Pen)GetValue(PenYMediumProperty); }
            set { SetValue(PenYMediumProperty, value); }
        }

        public Pen PenYSmall
        {
            get { return (Pen)GetValue(PenYSmallProperty); }
            set { SetValue(PenYSmallProperty, value); }
        }

        /// <summary>
        /// Shared by all eight pen properties. It rebuilds the whole set instead of patching one
        /// pen, so the visual never holds a mix of old and new pens.
        /// </summary>
        private static void PensChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Grid layer = sender as Grid;
            GridPens pens = layer.CreateGridPens();
            layer.visual.SetPens(pens);
        }

        /// <summary>
        /// Reads all eight properties at call time; the result is a snapshot that later property
        /// changes do not alter.
        /// </summary>
        private GridPens CreateGridPens()
        {
            return new GridPens
                {
                    XLarge = this.PenXLarge,
                    XBig = this.PenXBig,
                    XMedium = this.PenXMedium,
                    XSmall = this.PenXSmall,
                    YLarge = this.PenYLarge,
                    YBig = this.PenYBig,
                    YMedium = this.PenYMedium,
                    YSmall = this.PenYSmall,

                };
        }

        protected override void ViewChanged(ViewInfoBase oldValue, ViewInfoBase viewInfoBase)
        {
            // Passes the base class's view field rather than the argument.
            this.visual.SetView(this.view);
        }

        /// <summary>
        /// The handler moves with the context, so labels come only from the current parent area.
        /// Removing it from the old area stops that area from updating this grid after the layer
        /// moves away.
        /// </summary>
        protected override void ContextChanged(LayerContext oldValue, LayerContext layerContext)
        {
            if (oldValue != null)
            {
                // The cast turns the method group into LabelsGeneratedHandler. Both calls use the
                // same delegate type and target, so RemoveHandler matches what AddHandler
                // attached.
                oldValue.ParentArea.RemoveHandler(Axis.LabelsGeneratedEvent, (LabelsGeneratedHandler)RefreshLabels);
            }
            if (layerContext != null)
            {
                layerContext.ParentArea.AddHandler(Axis.LabelsGeneratedEvent, (LabelsGeneratedHandler)RefreshLabels);
            }
        }

        /// <summary>
        /// The axis that raised the event decides which grid direction gets the labels: a
        /// horizontal axis feeds X, a vertical axis feeds Y.
        /// </summary>
        private void RefreshLabels(object sender, LabelsGeneratedEventArgs args)
        {
            switch (args.Orientation)
            {
                case AxisOrientation.Horizontal:
                    this.visual.SetDataX(args.Labels);
                    break;
                case AxisOrientation.Vertical:
                    this.visual.SetDataY(args.Labels);
                    break;
                default:
                    // Any orientation value besides the two handled ones throws instead of being
                    // ignored.
                    throw new Exception("AxisOrientation má neznámou hodnotu");
            }
        }
    }
}
