/*
 * Describes a location found on the segment between two points at parameter p from 0 to 1. The
 * constructor interpolates the position, and also the elevation when both ends are TrackPointVM
 * with elevations.
 */
using System;
using Calririx.Common;
using Calririx.CoordinateSystem2D;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
    public class FindTimeResult: FindResult
    {
        public GpsCoordinates Position { get; protected set; }

        public Distance? Elevation { get; protected set; }

        public FindTimeResult(IPoint previousPoint, IPoint nextPoint, double p)
        {
            // Values outside 0..1 are rejected, so the result never lies beyond either endpoint.
            if (p < 0 || p > 1)
                throw new ArgumentOutOfRangeException("parametr");

            PreviousPoint = previousPoint;
            NextPoint = nextPoint;
            Parameter = p;

            Position = (GpsCoordinates)LineSegmentHelper.GetPointByParameter((System.Windows.Point)previousPoint.GetPos(), (System.Windows.Point)nextPoint.GetPos(), p);

            var prevTP = previousPoint as TrackPointVM;
            var nextTP = nextPoint as TrackPointVM;
            if (prevTP != null && nextTP != null)
            {
                if (prevTP.Source.Elevation != null && nextTP.Source.Elevation != null)
                    Elevation = prevTP.Source.Elevation + (nextTP.Source.Elevation - prevTP.Source.Elevation) * p;
            }
        }
    }
}
