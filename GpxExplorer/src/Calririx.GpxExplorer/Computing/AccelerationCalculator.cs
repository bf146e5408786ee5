/*
 * Computes acceleration between consecutive timed track points and stores it on the earlier point.
 * Calculate first resets the current point's acceleration state. When a previous timed point
 * exists and both points have a set speed, it divides their speed difference by a time step and
 * writes the result to the previous point.
 */
using Calririx.GpxExplorer.ViewModel;
using Calririx.Common;

namespace Calririx.GpxExplorer.Computing
{
    public class AccelerationCalculator
    {
        public static void Calculate(ITrackPoint lastWithTime, bool isLastInSegment, ITrackPoint point)
        {
            // A point with a duration starts Unset; a point without one is marked Unavailable and
            // flagged as having acceleration.
            if (point.DurationJoined.HasValue)
            {
                point.HasAcceleration = false;
                point.AccelerationJoined = TrackPointAttributeValue<Acceleration>.CreateUnset();
            }
            else
            {
                point.HasAcceleration = true;
                point.AccelerationJoined = TrackPointAttributeValue<Acceleration>.CreateUnavailable();
            }
            
            if (lastWithTime == null)
                return;
         
            if (lastWithTime.SpeedJoined.IsUnset || point.SpeedJoined.IsUnset)
                return;

            if (!point.DurationJoined.HasValue)
                return;

            // The time step is the duration gap, shifted by half of each point's delta; e.g.
            // durations 4 s and 10 s with deltas 2 s and 6 s give 6 + 1 - 3 = 4 s.
            var dt = (point.DurationJoined.Value - lastWithTime.DurationJoined.Value).TotalSeconds + 
                lastWithTime.DurationDeltaJoined.Value.TotalSeconds / 2 - 
                point.DurationDeltaJoined.Value.TotalSeconds / 2;

            var a = ((double)point.SpeedJoined.Value - (double)lastWithTime.SpeedJoined.Value) / dt;

            lastWithTime.AccelerationJoined = (Acceleration)a;
            
            // Here HasAcceleration is set on the previous point only when the current point ends
            // its segment.
            if (isLastInSegment)   // poslední v segmentu
            {
                if (!lastWithTime.SpeedJoined.IsUnset)
                    lastWithTime.HasAcceleration = true;
            }
        }
    }
}
