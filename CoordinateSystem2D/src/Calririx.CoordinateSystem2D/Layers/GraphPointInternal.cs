/*
 * Pairs a GraphPoint with its position mapped through a ViewInfoBase. X and Y go through
 * view.Transform, and Z goes through Graph.GetRelativeZ with the serie's GraphDataInfo.
 */
namespace Calririx.CoordinateSystem2D.Layers
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Media.Media3D;

    /// <summary>
    /// Vnitní informace o bodu.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Private class.")]
    internal class GraphPointInternal
    {
        public GraphPointInternal(GraphPoint p, ViewInfoBase view, GraphDataInfo dataInfo)
        {
            this.Original = p;
            // With no view, Transformed keeps its default (0,0,0) until Transform is called.
            if (view == null)
                return;

            this.Transform(view, dataInfo);
        }

        public void Transform(ViewInfoBase view, GraphDataInfo dataInfo)
        {
            this.Transformed = this.TransformPoint(this.Original, view, dataInfo);
        }

        private Point3D TransformPoint(GraphPoint point, ViewInfoBase view, GraphDataInfo dataInfo)
        {
            var transformed = view.Transform(point.AsPoint());
            // The original Z is not kept in Transformed; it is replaced by the relative value.
            return new Point3D(transformed.X, transformed.Y, Graph.GetRelativeZ(point.Pos.Z, dataInfo));
        }

        public GraphPoint Original { get; set; }

        public Point3D Transformed { get; set; }
    }
}
