using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
    public class VerticalSpeedCalculator
    {
        /// <summary>
        /// Sets VerticalSpeedJoined of point from the change against lastWithTimeHeight, which must
        /// have both DurationJoined and Elevation, because they are read without checks. A null
        /// lastWithTimeHeight means there is no earlier point to compare with.
        /// </summary>
        public static void Calculate(
            ITrackPoint lastWithTimeHeight,
            bool isLastInSegment,
            ITrackPoint point
            )
        {

            // dva body se stejným časem rychlost nedávají, hodnota se označí jako nezjištěná jako u prvního bodu
            if (lastWithTimeHeight != null && point.DurationJoined.HasValue && point.Elevation.HasValue
                && point.DurationJoined.Value != lastWithTimeHeight.DurationJoined.Value)
            {
                double speed;
                // Example: elevation 250 → 262 over DurationJoined 10 min → 11 min gives (262 -
                // 250) / 60 s = 0.2 per second; a descent gives a negative value.
                speed = ((double)point.Elevation.Value - (double)lastWithTimeHeight.Elevation.Value) 
                    / (point.DurationJoined.Value - lastWithTimeHeight.DurationJoined.Value).TotalSeconds;
                point.VerticalSpeedJoined = (Speed)speed;
                // pokud je tato hodnota na konci segmentu, tak se pro další segment bude číst. Pokud nebude poslední v segmentu, tak se nebude používat.
                if (isLastInSegment)
                {
                    point.HasVerticalSpeed = true;
                }
                else
                {
                    point.HasVerticalSpeed = false;
                }
            }
            else
            {
                // pokud je jeden z údajů chybný, tak se hodnota označí jako nezjištěná
                // ale má význam pro výpočty u dalších bodů, takže se vždy zapisuje jako 
                // poslední zjištěný údaj
                if (point.DurationJoined.HasValue && point.Elevation.HasValue)
                {
                    point.VerticalSpeedJoined = TrackPointAttributeValue<Speed>.CreateUnset();
                    point.HasVerticalSpeed = false;
                }
                else
                {
                    point.VerticalSpeedJoined = TrackPointAttributeValue<Speed>.CreateUnavailable();
                    // A point without time or height counts as resolved, so HasVerticalSpeed stays
                    // true even though its value is Unavailable.
                    point.HasVerticalSpeed = true;
                }
            }
        }
    }
}
