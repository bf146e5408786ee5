/*
 * Sets a track point's joined distance delta from the previous point, or marks it unset when there
 * is no previous point.
 */
using System;
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing {
    public class DistanceDeltaCalculator {
        public static void Calculate(ITrackPoint last, bool isLastInSegment, ITrackPoint point) {
            if(last != null) {
                // Difference of cumulative joined distances, for example 1250 minus 1200 gives a
                // delta of 50.
                point.DistanceDeltaJoined = (Distance)(point.DistanceJoined.Value - last.DistanceJoined.Value);
            }else {
                point.DistanceDeltaJoined = TrackPointAttributeValue<Distance>.CreateUnset();
            }
        }
    }
}
