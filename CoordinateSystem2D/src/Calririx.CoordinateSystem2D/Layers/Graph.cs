/*
 * Draws one data series as a polyline into a DrawingVisual, and hit-tests it. SetPoints wraps each
 * GraphPoint, Recalculate transforms the wrapped points for a view, and RefreshView redraws them.
 * Redrawing filters the points by SimplifyDegree, projects them to relative coordinates, and joins
 * them with straight or stepped segments colored by Z. GetNearestPoint walks the same joins to
 * find the segment within hitTestDistance of a position. SetPoints must run before Recalculate,
 * RefreshView or GetNearestPoint, because they read the point list.
 */
using System;
using Calririx.Common;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Calririx.CoordinateSystem2D.Layers;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Calririx.Common.Extensions;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class Graph
    {
		/// <summary>
		/// The largest distance, in ProjectPoint's relative coordinates, that still counts as a
		/// hit.
		/// </summary>
		const double hitTestDistance = 4.0;
		
		/// <summary>
		/// One visual is reused for every redraw; RenderOpen replaces its previous content.
		/// </summary>
		DrawingVisual drawing = new DrawingVisual();

        public GraphStyle Style { get; set; }

        public GraphDataInfo DataInfo { get; set; }

        public Visual Visual
        {
            get { return drawing; }
        }

        /// <summary>
        /// Stores the view even when it is null, so later hit tests use whatever was passed last.
        /// </summary>
        public void Recalculate(ViewInfoBase view)
        {
            this.view = view;

            if (view == null)
                return;

            foreach (GraphPointInternal point in this.points)
                point.Transform(view, DataInfo);
        }

        public void RefreshView(ViewInfoBase view)
        {
            this.view = view;
            if (view == null)
                return;

            using (var dc = drawing.RenderOpen())
            {
                this.Draw(view, dc, true);
            }
        }

        ViewInfoBase view;
        IList<GraphPointInternal> points;
        /// <summary>
        /// Replaces the whole list. Each point is built with the view last given to Recalculate or
        /// RefreshView and with the current DataInfo.
        /// </summary>
        public void SetPoints(IList<GraphPoint> points)
        {
            this.points = new List<GraphPointInternal>();
            foreach (GraphPoint point in points)
            {
                this.points.Add(new GraphPointInternal(point, view, DataInfo));
            }
        }

        /// <summary>
        /// With useGradient, each join is drawn at once with its own pen. Without it, all joins go
        /// into one geometry that is stroked once, colored at Z 1.0, which is the high color.
        /// </summary>
        private void Draw(ViewInfoBase view, DrawingContext context, bool useGradient)
        {
            StreamGeometry geometry = null;
            StreamGeometryContext geometryContext = null;
            if (!useGradient)
            {
                geometry = new StreamGeometry();
                geometryContext = geometry.Open();
            }

            Point3D ?lastPoint = null;
            bool first = true;

            DoubleAnimation animation = null;
            // Only an animated highlight gets the shared thickness animation. A static highlight
            // is handled by GetThickness.
            if (this.Style.Highlight && this.Style.HighlightByAnimation)
                animation = CreateAnimation(GetThickness(this.Style));

            IEnumerable<GraphPointInternal> graphPoints = this.GetGraphPoints(view);

            int id = 0;
            foreach (var point in graphPoints)
            {
                id++;
                Point3D p = ProjectPoint(point, view);

                if (lastPoint != null)
                {
                    if (useGradient)
                        DrawJoinLineGradient(lastPoint.Value, p, this.DataInfo, this.Style, first, animation, context);
                    else
                        DrawJoinLine(lastPoint.Value, p, this.DataInfo, first, geometryContext);

                    first = false;
                }
                lastPoint = p;

                // A point flagged Interrupt ends the run: no join links it to the next point, and
                // the next join starts a new figure.
                if (point.Original.Interrupt)
                {
                    first = true;
                    lastPoint = null;
                }
            }

            if (!useGradient)
            {
                geometryContext.Close();
                Pen pen = CreateSolidPen(1.0, this.Style, animation);
                context.DrawGeometry(null, pen, geometry);
            }
        }

        

        /// <summary>
        /// The first join of a run begins a new open, unfilled figure. Later joins continue the
        /// current figure, whose current point is already the start of the join.
        /// </summary>
        private void DrawJoinLine(Point3D point1, Point3D point2, GraphDataInfo dataInfo, bool first, StreamGeometryContext context)
        {
			var points = GetJoinLine(point1, point2, first, dataInfo.Constant);
			if (first)
			{
				context.BeginFigure(points.Item1.As2DPoint(), false, false);
                context.LineTo(points.Item2.As2DPoint(), true, false);
				if (points.Item3.HasValue)
                    context.LineTo(points.Item3.Value.As2DPoint(), true, false);
			}
			else
			{
                context.LineTo(points.Item1.As2DPoint(), true, false);
                context.LineTo(points.Item2.As2DPoint(), true, false);
                if (points.Item3.HasValue)
                    context.LineTo(points.Item3.Value.As2DPoint(), true, false);
            }
        }

        /// <summary>
        /// Draws one or two lines with a single pen. For a stepped join, the pen's colors come from
        /// the second leg.
        /// </summary>
        private void DrawJoinLineGradient(Point3D point1, Point3D point2, GraphDataInfo dataInfo, GraphStyle style, bool first, DoubleAnimation animation, DrawingContext context)
        {
            var points = GetJoinLine(point1, point2, first, dataInfo.Constant);
            Pen pen = CreatePen(points, style, animation);
            context.DrawLine(pen, points.Item1.As2DPoint(), points.Item2.As2DPoint());
            if (points.Item3.HasValue)
                context.DrawLine(pen, points.Item2.As2DPoint(), points.Item3.Value.As2DPoint());
        }

        /// <summary>
        /// With no constant axis, the join is the straight segment. Otherwise it steps through a
        /// corner point. For Horizontal the corner is (p1.X, p2.Y), so going from (0,0) to (10,5)
        /// passes through (0,5); for any other axis it is (p2.X, p1.Y), which passes through
        /// (10,0). For the first join of a run, only the corner-to-p2 leg is returned.
        /// </summary>
        private Tuple<Point3D, Point3D, Point3D?> GetJoinLine(Point3D point1, Point3D point2, bool first, AxisOrientation? constant)
        {
            if (constant == null)
                return new Tuple<Point3D, Point3D, Point3D?>(point1, point2, null);

            Point3D middle;

            if (constant == AxisOrientation.Horizontal)
            {
                middle = new Point3D(point1.X, point2.Y, point1.Z);
            }
            else
            {
                middle = new Point3D(point2.X, point1.Y, point1.Z);
            }

            if (first)
                return new Tuple<Point3D, Point3D, Point3D?>(middle, point2, null);
            else
                return new Tuple<Point3D, Point3D, Point3D?>(point1, middle, point2);
        }
		
		#region Helpers

		/// <summary>
		/// Maps the transformed X and Y through the view, and keeps Z so that pens can color by it.
		/// </summary>
		Point3D ProjectPoint(GraphPointInternal p, ViewInfoBase view)
		{
            Point p2 = view.FromInternalToRelative(new Point(p.Transformed.X, p.Transformed.Y));

            return new Point3D(p2.X, p2.Y, p.Transformed.Z);
        }

        IEnumerable<GraphPointInternal> GetGraphPoints(ViewInfoBase view)
        {
            return new GraphPointsFilter(this.points).GetPoints(view, this.Style.SimplifyDegree);
        }

        /// <summary>
        /// A pen that carries an animation stays unfrozen, because a frozen Freezable cannot be
        /// animated.
        /// </summary>
        Pen CreateSolidPen(double zValue, GraphStyle style, DoubleAnimation thicknessAnim)
        {
            Color color = CalculateColor(style.LowColor, style.HighColor, zValue);
            Pen pen = new Pen(new SolidColorBrush(color), GetThickness(style));
            if (thicknessAnim != null)
                pen.BeginAnimation(Pen.ThicknessProperty, thicknessAnim);
            else
                pen.Freeze();
            return pen;
        }

        /// <summary>
        /// Colors the second leg of a stepped join, or otherwise the single segment. With
        /// UseGradient the brush runs from p1's Z color to p2's Z color in absolute coordinates;
        /// otherwise it uses p2's Z color.
        /// </summary>
        Pen CreatePen(Tuple<Point3D, Point3D, Point3D?> joinLine, GraphStyle style, DoubleAnimation thicknessAnim)
        {
            Brush brush;

            Point3D p1, p2;

            if (joinLine.Item3 != null)
            {
                p1 = joinLine.Item2;
                p2 = joinLine.Item3.Value;
            }
            else
            {
                p1 = joinLine.Item1;
                p2 = joinLine.Item2;
            }


            if (style.UseGradient)
            {
                brush = new LinearGradientBrush()
                {
                    GradientStops =
                    { 
                        new GradientStop(CalculateColor(style.LowColor, style.HighColor, p1.Z), 0),
                        new GradientStop(CalculateColor(style.LowColor, style.HighColor, p2.Z), 1),
                    },
                    StartPoint = p1.As2DPoint(),
                    EndPoint = p2.As2DPoint(),
                    MappingMode = BrushMappingMode.Absolute
                };
            }
            else
            {
                brush = new SolidColorBrush(CalculateColor(style.LowColor, style.HighColor, p2.Z));
            }

            Pen pen = new Pen(brush, GetThickness(style));
            if (thicknessAnim != null)
                pen.BeginAnimation(Pen.ThicknessProperty, thicknessAnim);
            else
                pen.Freeze();
            return pen;
        }

        /// <summary>
        /// Creates animation for thickness (value to 2*value - autoreverse, repeat)
        /// </summary>
        DoubleAnimation CreateAnimation(double thickness)
        {
            // The animation pulses once a second each way, and a desired frame rate of 3 keeps
            // redraws of the width infrequent.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = TimeSpan.FromSeconds(1);
            animation.AutoReverse = true;
            animation.RepeatBehavior = RepeatBehavior.Forever;
            animation.From = thickness;
            animation.To = 2 * thickness;
            Timeline.SetDesiredFrameRate(animation, 3);

            return animation;
        }

        /// <summary>
        /// Blends each channel linearly and truncates to a byte; any value outside 0 to 1 is
        /// treated as 1. For example, a low R of 0, a high R of 200 and a value of 0.5 give an R of
        /// 100.
        /// </summary>
        Color CalculateColor(Color low, Color high, double value)
        {
            if (value < 0 || value > 1)
                value = 1;

            double deltaR = high.R - low.R;
            double deltaG = high.G - low.G;
            double deltaB = high.B - low.B;
            double deltaA = high.A - low.A;

            return Color.FromArgb((byte)(low.A + value * deltaA), (byte)(low.R + value * deltaR), (byte)(low.G + value * deltaG), (byte)(low.B + value * deltaB));
        }

        /// <summary>
        /// With MinZ 10 and MaxZ 20, a value of 15 gives 0.5. A value below MinZ gives 0, and a
        /// value above MaxZ, or any value when the range is empty, gives 1.
        /// </summary>
        internal static double GetRelativeZ(double value, GraphDataInfo dataInfo)
        {
            if (value < dataInfo.MinZ)
                return 0;

            if (value > dataInfo.MaxZ || dataInfo.MinZ == dataInfo.MaxZ)
                return 1;

            return (value - dataInfo.MinZ) / (dataInfo.MaxZ - dataInfo.MinZ);
        }

        /// <summary>
        /// The inverse mapping: with MinZ 10 and MaxZ 20, a value of 0.5 gives 15.
        /// </summary>
        internal static double GetAbsoluteZ(double value, GraphDataInfo dataInfo)
        {
            return dataInfo.MinZ + value * (dataInfo.MaxZ - dataInfo.MinZ);
        }

        /// <summary>
        /// With UseGradient, Z is interpolated by the hit parameter: a start of 2, an end of 6 and
        /// a parameter of 0.25 give 3. Otherwise the start point's Z applies to the whole segment.
        /// </summary>
        private ZValue CalculateZ(GraphPointInternal startPoint, GraphPointInternal endPoint, double parameter)
        {
            if (Style.UseGradient)
            {
                double absoluteZ = startPoint.Original.Pos.Z + (endPoint.Original.Pos.Z - startPoint.Original.Pos.Z) * parameter;

                double relativeZ = GetRelativeZ(absoluteZ, this.DataInfo);

                return new ZValue(absoluteZ, relativeZ, CalculateColor(Style.LowColor, Style.HighColor, relativeZ));
            }
            else
            {
                double absoluteZ = startPoint.Original.Pos.Z;

                double relativeZ = GetRelativeZ(absoluteZ, this.DataInfo);

                return new ZValue(absoluteZ, relativeZ, CalculateColor(Style.LowColor, Style.HighColor, relativeZ));
            }
        }
		
		/// <summary>
		/// A static highlight doubles the width. An animated highlight keeps the base width and
		/// lets the animation pulse it up to double.
		/// </summary>
		private double GetThickness(GraphStyle style)
        {
            if (style.Highlight && !style.HighlightByAnimation)
                return style.Thickness * 2.0;
            else
                return style.Thickness;
        }
        
		#endregion
		
		/// <summary>
		/// At least two points are needed to form a segment. Each consecutive pair is rebuilt into
		/// its join, both legs of a step are tested, and id ends as the index of the winning pair's
		/// start point.
		/// </summary>
		internal GraphNearestPoint GetNearestPoint(Point relativePosition)
		{
            		if (points.Count < 2)
                		return null;
			GetNearestPointResult resultPoint = null;
            		int id = 0;
            		ZValue z = new ZValue();

			bool isFirst = true;
            		bool isMiddlePoint = false;
			for (int i = 0; i < this.points.Count - 1; i++)
			{
				// A pair that starts at an interrupting point is skipped, and the next join is
				// built as the first of a run.
				if (points[i].Original.Interrupt)
				{
							isFirst = true;
							continue;
				}
                		var joinInfo = GetJoinLine(ProjectPoint(points[i], this.view), ProjectPoint(points[i+1], this.view), isFirst, this.DataInfo.Constant);
                		bool isSet = ProcessNearestPoint(relativePosition, ref resultPoint, ref id, i, joinInfo.Item1, joinInfo.Item2);
                		// isMiddlePoint marks a best hit on the p1-to-corner leg of a stepped
                		// join, where Z is taken at parameter 0.
                		if (isSet)
                			isMiddlePoint = joinInfo.Item3 != null;
				if (joinInfo.Item3.HasValue)
                		{
                    			isSet = ProcessNearestPoint(relativePosition, ref resultPoint, ref id, i, joinInfo.Item2, joinInfo.Item3.Value);
                    			if (isSet)
                        			isMiddlePoint = false;
                		}

                		isFirst = false;
			}

			if (resultPoint == null || resultPoint.Distance > hitTestDistance)
				return null;
                
			z = CalculateZ(points[id], points[id+1], isMiddlePoint ? 0 : resultPoint.Parameter);

			// Below halfway along the segment, the start point counts as nearest; otherwise the
			// end point does, with the start kept as the previous point.
			if (resultPoint.Parameter < 0.5)
				return new GraphNearestPoint(resultPoint, points[id].Original, points[id].Original, this.DataObject, z);
			return new GraphNearestPoint(resultPoint, points[id].Original, points[id+1].Original, this.DataObject, z);
		}

        /// <summary>
        /// Skips zero-length legs. Only a strictly shorter distance replaces the current best, so
        /// ties keep the earlier leg. Returns whether the best hit was updated.
        /// </summary>
        private static bool ProcessNearestPoint(Point relativePosition, ref GetNearestPointResult result, ref int graphPointId, int i, Point3D p1, Point3D p2)
        {
            if (p1.X == p2.X && p1.Y == p2.Y)
                return false;

            GetNearestPointResult nearestPoint = LineSegmentHelper.GetNearestPoint(p1.As2DPoint(), p2.As2DPoint(), relativePosition);
            if (result == null || nearestPoint.Distance < result.Distance)
            {
                result = nearestPoint;
                graphPointId = i;
                return true;
            }
            return false;
        }

        internal object DataObject { get; set; }
    }

    /// <summary>
    /// A hit result holding the nearest geometric point, the graph points on either side of it, the
    /// series data object and the Z at the hit.
    /// </summary>
    class GraphNearestPoint
    {
        public GraphNearestPoint(GetNearestPointResult nearestPoint, GraphPoint previousPoint, GraphPoint nearestsGraphPoint, object graphDataObject, ZValue zValue)
        {
            this.NearestPoint = nearestPoint;
            this.PreviousGraphPoint = previousPoint;
            this.NearestGraphPoint = nearestsGraphPoint;
            this.GraphDataObject = graphDataObject;
            this.Z = zValue;
        }
        public GetNearestPointResult NearestPoint { get; private set; }
        public  GraphPoint PreviousGraphPoint { get; private set; }
        public ZValue Z { get; private set; }
        public GraphPoint NearestGraphPoint { get; private set; }
        public object GraphDataObject { get; private set; }
        
    }
}
