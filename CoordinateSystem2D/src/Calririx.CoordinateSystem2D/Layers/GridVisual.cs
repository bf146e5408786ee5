/*
 * Draws the background grid lines for both axes into a single DrawingVisual child. Each axis has
 * four StreamGeometry objects, one per LabelSize, and SetPens draws all eight into the visual with
 * the matching pens. RenderX and RenderY then refill those same geometries from the label results
 * and the view, so the drawing keeps referring to the same objects and only their contents change.
 * Rendering runs when the view, the label data or the element size changes. It does nothing until
 * both the view and that axis's labels are set.
 */
using System;
using System.Windows;
using System.Windows.Media;
namespace Calririx.CoordinateSystem2D.Layers
{
    public class GridVisual : FrameworkElement
    {
        /// <summary>
        /// The number 1 holds Large lines, 2 Big, 3 Medium and 4 Small; the Y fields follow the
        /// same order.
        /// </summary>
        StreamGeometry X1 = new StreamGeometry();
        StreamGeometry X2 = new StreamGeometry();
        StreamGeometry X3 = new StreamGeometry();
        StreamGeometry X4 = new StreamGeometry();
        StreamGeometry Y1 = new StreamGeometry();
        StreamGeometry Y2 = new StreamGeometry();
        StreamGeometry Y3 = new StreamGeometry();
        StreamGeometry Y4 = new StreamGeometry();
        /// <summary>
        /// Each context is open only between OpenRenderX or OpenRenderY and the matching Close
        /// call, and is null at all other times.
        /// </summary>
        StreamGeometryContext X1Context;
        StreamGeometryContext X2Context;
        StreamGeometryContext X3Context;
        StreamGeometryContext X4Context;
        StreamGeometryContext Y1Context;
        StreamGeometryContext Y2Context;
        StreamGeometryContext Y3Context;
        StreamGeometryContext Y4Context;
        DrawingVisual visual = new DrawingVisual();
        GridPens pens;
        ViewInfoBase view;
        GetAxisLabelsResult dataX;
        GetAxisLabelsResult dataY;
        /// <summary>
        /// The geometries are still empty here; lines appear only once SetView and SetDataX or
        /// SetDataY have both run.
        /// </summary>
        public GridVisual(GridPens pens)
        {
            this.SetPens(pens);
            this.AddVisualChild(visual);
            this.SizeChanged += new SizeChangedEventHandler(GridVisual_SizeChanged);
        }
        public void SetView(ViewInfoBase view)
        {
            this.view = view;
            this.RenderX();
            this.RenderY();
        }
        /// <summary>
        /// Records the drawing again with new pens while keeping the same geometry objects, so
        /// existing lines keep their positions without a re-render.
        /// </summary>
        public void SetPens(GridPens pens)
        {
            this.pens = pens;
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawGeometry(null, pens.XLarge, X1);
                dc.DrawGeometry(null, pens.XBig, X2);
                dc.DrawGeometry(null, pens.XMedium, X3);
                dc.DrawGeometry(null, pens.XSmall, X4);
                dc.DrawGeometry(null, pens.YLarge, Y1);
                dc.DrawGeometry(null, pens.YBig, Y2);
                dc.DrawGeometry(null, pens.YMedium, Y3);
                dc.DrawGeometry(null, pens.YSmall, Y4);
            }
        }
        /// <summary>
        /// Line lengths come from ActualWidth and ActualHeight, so both axes are rebuilt whenever
        /// the size changes.
        /// </summary>
        void GridVisual_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.RenderX();
            this.RenderY();
        }
        /// <summary>
        /// The DrawingVisual is the only visual child, and GetVisualChild returns it for any index.
        /// </summary>
        protected override int VisualChildrenCount { get { return 1; } }
        protected override Visual GetVisualChild(int index) { return visual; }
        /// <summary>
        /// StreamGeometry.Open replaces the geometry's previous content, so each render starts from
        /// an empty set of lines.
        /// </summary>
        void OpenRenderX()
        {
            X1Context = X1.Open();
            X2Context = X2.Open();
            X3Context = X3.Open();
            X4Context = X4.Open();
        }
        void OpenRenderY()
        {
            Y1Context = Y1.Open();
            Y2Context = Y2.Open();
            Y3Context = Y3.Open();
            Y4Context = Y4.Open();
        }
        /// <summary>
        /// Each X label becomes a vertical line from the top edge down to ActualHeight, placed at
        /// the label value converted to a relative X; for example, a converted position of 120
        /// gives the line from (120, 0) to (120, ActualHeight).
        /// </summary>
        void RenderX()
        {
            if (dataX == null || view == null) return;
            OpenRenderX();
            double pos;
            foreach (LabelInfo label in dataX.Labels)
            {
                pos = view.FromInternalToRelativeX(label.Value);
                switch (label.Size)
                {
                    case LabelSize.Small:
                        // Figures are unfilled and open and each LineTo segment is stroked, so
                        // only the line itself shows.
                        X4Context.BeginFigure(new Point(pos, 0), false, false);
                        X4Context.LineTo(new Point(pos, this.ActualHeight), true, false);
                        break;
                    case LabelSize.Medium:
                        X3Context.BeginFigure(new Point(pos, 0), false, false);
                        X3Context.LineTo(new Point(pos, this.ActualHeight), true, false);
                        break;
                    case LabelSize.Big:
                        X2Context.BeginFigure(new Point(pos, 0), false, false);
                        X2Context.LineTo(new Point(pos, this.ActualHeight), true, false);
                        break;
                    case LabelSize.Large:
                        X1Context.BeginFigure(new Point(pos, 0), false, false);
                        X1Context.LineTo(new Point(pos, this.ActualHeight), true, false);
                        break;
                }
            }
            CloseRenderX();
        }
        /// <summary>
        /// Works like RenderX but draws horizontal lines across ActualWidth. An undefined LabelSize
        /// here throws instead of being skipped.
        /// </summary>
        void RenderY()
        {
            if (dataY == null || view == null) return;
            OpenRenderY();
            double pos;
            foreach (LabelInfo label in dataY.Labels)
            {
                pos = view.FromInternalToRelativeY(label.Value);
                switch (label.Size)
                {
                    case LabelSize.Small:
                        Y4Context.BeginFigure(new Point(0, pos), false, false);
                        Y4Context.LineTo(new Point(this.ActualWidth, pos), true, false);
                        break;
                    case LabelSize.Medium:
                        Y3Context.BeginFigure(new Point(0, pos), false, false);
                        Y3Context.LineTo(new Point(this.ActualWidth, pos), true, false);
                        break;
                    case LabelSize.Big:
                        Y2Context.BeginFigure(new Point(0, pos), false, false);
                        Y2Context.LineTo(new Point(this.ActualWidth, pos), true, false);
                        break;
                    case LabelSize.Large:
                        Y1Context.BeginFigure(new Point(0, pos), false, false);
                        Y1Context.LineTo(new Point(this.ActualWidth, pos), true, false);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("size");
                }
            }
            CloseRenderY();
        }
        /// <summary>
        /// Must be called after OpenRenderX, because the contexts are null otherwise. Closing
        /// commits the new content, and InvalidateVisual then requests a redraw.
        /// </summary>
        public void CloseRenderX()
        {
            X1Context.Close();
            X2Context.Close();
            X3Context.Close();
            X4Context.Close();
            X1Context = X2Context = X3Context = X4Context = null;
            this.InvalidateVisual();
        }
        public void CloseRenderY()
        {
            Y1Context.Close();
            Y2Context.Close();
            Y3Context.Close();
            Y4Context.Close();
            Y1Context = Y2Context = Y3Context = Y4Context = null;
            this.InvalidateVisual();
        }
        /// <summary>
        /// Stores the labels and redraws the X lines at once; if no view is set yet, nothing is
        /// drawn until SetView runs.
        /// </summary>
        public void SetDataX(GetAxisLabelsResult labels)
        {
            dataX = labels;
            RenderX();
        }
        public void SetDataY(GetAxisLabelsResult labels)
        {
            dataY = labels;
            RenderY();
        }
    }
}
