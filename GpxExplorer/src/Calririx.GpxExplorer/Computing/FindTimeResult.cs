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
            if (p < 0 || p > 1)
                throw new ArgumentOutOfRangeException("parametr");

            PreviousPoint = previousPoint;
            NextPoint = nextPoint;
            Parameter = p;

            Position = (GpsCoordinates)LineSegmentHelper.GetPointByParameter((System.Windows.Point)previousPoint.GetPos(), (System.Windows.Point)nextPoint.GetPos(), p);

            var ptvm1 = previousPoint as TrackPointVM;
            var ptvm2 = nextPoint as TrackPointVM;
            if (ptvm1 != null && ptvm2 != null)
            {
                if (ptvm1.Source.Elevation != null && ptvm2.Source.Elevation != null)
                    Elevation = ptvm1.Source.Elevation + (ptvm2.Source.Elevation - ptvm1.Source.Elevation) * p;
            }
        }
    }
}
