/*
 * Describes where a location falls between two neighboring points: the pair of points and a
 * parameter along the segment between them. The position subclass also carries the coordinates at
 * that parameter, the given distance and, when it can, an interpolated time.
 */
using Calririx.Common;
using System;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing {
    public class FindResult {
        public IPoint PreviousPoint { get; protected set; }
        public IPoint NextPoint { get; protected set; }
        public double Parameter { get; protected set; }
    }

    public class FindPositionResult : FindResult {
        public GpsCoordinates TrackPosition { get; protected set; }
        public DateTime? Time { get;protected set;}
        public Distance Distance { get; protected set; }

        public FindPositionResult(IPoint previousPoint, IPoint nextPoint, double p, Distance distance) {
            PreviousPoint = previousPoint;
            NextPoint = nextPoint;
            Parameter = p;
            Distance = distance;
            // The coordinates come from the two points' positions and the parameter, by way of
            // LineSegmentHelper.
            TrackPosition = (GpsCoordinates)LineSegmentHelper.GetPointByParameter((System.Windows.Point)previousPoint.GetPos(), (System.Windows.Point)nextPoint.GetPos(), p);

            var prevTP = previousPoint as TrackPointVM;
            var nextTP = nextPoint as TrackPointVM;
            // Time is set only when both neighbors are track point view models with recorded
            // times; otherwise it stays null.
            if(prevTP != null && nextTP != null)
                if(prevTP.Source.Time != null && nextTP.Source.Time != null)
                    Time = prevTP.Source.Time.Value.AddSeconds((nextTP.Source.Time.Value - prevTP.Source.Time.Value).TotalSeconds * p);
            
        }
    }
}
