using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
    public class SpeedCalculator
    {
        /// <summary>
        /// Speed is joined distance over time since the last timed point, e.g. 50 over 10 s gives 5
        /// per second.
        /// </summary>
        public static void Calculate(ITrackPoint lastWithTime, bool isLastInSegment, ITrackPoint point)
        {
            // two points with the same time give no speed: it is unset, as at a track's first point
            if (lastWithTime != null && point.DurationJoined.HasValue && point.DurationJoined.Value != lastWithTime.DurationJoined.Value)
            {
                double speed = ((double)point.DistanceJoined.Value - (double)lastWithTime.DistanceJoined.Value)
                    / (point.DurationJoined.Value - lastWithTime.DurationJoined.Value).TotalSeconds;
                point.SpeedJoined = (Speed)speed;
                // a speed across the gap between segments counts only for the joined track
                point.HasSpeed = isLastInSegment;
            }
            else if (point.DurationJoined.HasValue)
            {
                point.SpeedJoined = TrackPointAttributeValue<Speed>.CreateUnset();
                point.HasSpeed = false;
            }
            else
            {
                // No time here: the speed is unavailable and HasSpeed is true, the same flag
                // pattern as slope and acceleration.
                point.SpeedJoined = TrackPointAttributeValue<Speed>.CreateUnavailable();
                point.HasSpeed = true;
            }
        }
    }
}
