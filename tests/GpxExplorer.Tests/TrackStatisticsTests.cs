/*
 * Tests the per-point statistics on points whose joined distance, joined duration and elevation
 * are set by hand. Calculate runs the calculators for one point, given the previous point (null
 * for the first) and a flag that is true when the two lie in one segment. The tests cover one
 * segment, a segment break, missing time or elevation, a repeated time and averaging over no
 * range. Test parallelization is turned off for the whole assembly, as the comment above the
 * attribute explains.
 */
using System;
using System.Collections.Generic;
using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.Data.GPX;
using Calririx.GpxExplorer.ViewModel;
using Xunit;

// DataItem's property list is static and not for several threads: the test classes that build view models run one by one
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calririx.GpxExplorer.Tests
{
    // The per-point statistics, computed by the calculators in the order TrackCalculationHelper runs them.
    public class TrackStatisticsTests
    {
        /// <summary>
        /// Joined distance and duration are running totals from the start of the track. A null time
        /// or elevation marks the value unavailable, which is distinct from unset.
        /// </summary>
        static TrackPointVM Point(double distanceJoined, double? durationJoined, double? elevation)
        {
            var p = new TrackPointVM(new GpxTrackPoint());
            p.DistanceJoined = (Distance)distanceJoined;
            p.DurationJoined = durationJoined.HasValue
                ? TimeSpan.FromSeconds(durationJoined.Value)
                : TrackPointAttributeValue<TimeSpan>.CreateUnavailable();
            p.Elevation = elevation.HasValue
                ? (Distance)elevation.Value
                : TrackPointAttributeValue<Distance>.CreateUnavailable();
            return p;
        }

        /// <summary>
        /// The calculators are called in this fixed order. Acceleration lands on the previous point
        /// once the current point's speed is known.
        /// </summary>
        static void Calculate(TrackPointVM last, bool isLastInSegment, TrackPointVM point)
        {
            DurationDeltaCalculator.Calculate(last, isLastInSegment, point);
            SpeedCalculator.Calculate(last, isLastInSegment, point);
            VerticalSpeedCalculator.Calculate(last, isLastInSegment, point);
            AccelerationCalculator.Calculate(last, isLastInSegment, point);
            SlopeCalculator.Calculate(last, isLastInSegment, point);
        }

        [Fact]
        public void ConsecutivePointsInOneSegmentGetSpeedSlopeVerticalSpeedAndAcceleration()
        {
            // p2 covers 100 m in 10 s, giving speed 10. Its 10 m rise gives vertical speed 1 and
            // slope 10/100 = 0.1. p3 covers 200 m in 10 s, giving speed 20. Acceleration (20 −
            // 10)/10 = 1 is written on p2.
            var p1 = Point(0, 0, 100);
            var p2 = Point(100, 10, 110);
            var p3 = Point(300, 20, 110);
            Calculate(null, false, p1);
            Calculate(p1, true, p2);
            Calculate(p2, true, p3);

            Assert.True(p1.Speed.IsUnset);
            Assert.True(p1.Slope.IsUnset);
            Assert.Equal(10, p2.DurationDelta.Value.TotalSeconds, 6);
            Assert.Equal(10, (double)p2.Speed.Value, 6);
            Assert.Equal(20, (double)p3.Speed.Value, 6);
            Assert.Equal(1, (double)p2.VerticalSpeed.Value, 6);
            Assert.Equal(0.1, (double)p2.Slope.Value, 6);
            // the acceleration of a point is known once the next point's speed is
            Assert.Equal(1, (double)p2.Acceleration.Value, 6);
        }

        [Fact]
        public void FirstPointOfNextSegmentHasOnlyTheJoinedValues()
        {
            var p1 = Point(0, 0, 100);
            var p2 = Point(100, 10, 110);
            Calculate(null, false, p1);
            // The flag is false here, so p2 begins a new segment. Only the joined speed, 100 m
            // over 10 s = 10, is computed, and the values within a segment stay unset.
            Calculate(p1, false, p2);

            Assert.Equal(10, (double)p2.SpeedJoined.Value, 6);
            Assert.True(p2.Speed.IsUnset);
            Assert.True(p2.Slope.IsUnset);
            Assert.True(p2.VerticalSpeed.IsUnset);
            Assert.True(p2.DurationDelta.IsUnset);
        }

        [Fact]
        public void PointWithoutTimeOrElevationHasUnavailableValues()
        {
            var p1 = Point(0, 0, 100);
            // With no time and no elevation, every derived value on p2 is unavailable, not unset.
            var p2 = Point(100, null, null);
            Calculate(null, false, p1);
            Calculate(p1, true, p2);

            Assert.True(p2.Speed.IsUnavailable);
            Assert.True(p2.VerticalSpeed.IsUnavailable);
            Assert.True(p2.Slope.IsUnavailable);
            Assert.True(p2.Acceleration.IsUnavailable);
            Assert.True(p2.DurationDelta.IsUnavailable);
        }

        [Fact]
        public void PointWithThePreviousPointsTimeHasNoSpeedOrVerticalSpeed()
        {
            var p1 = Point(0, 0, 100);
            var p2 = Point(100, 10, 110);
            // p3 has the same time as p2, so the duration is zero and p3's speed and vertical
            // speed stay unset. p2's acceleration needs p3's speed, so it stays unset too. p4
            // moves 100 m and rises 10 m in 10 s from p3, giving 10 and 1.
            var p3 = Point(200, 10, 120);
            var p4 = Point(300, 20, 130);
            Calculate(null, false, p1);
            Calculate(p1, true, p2);
            Calculate(p2, true, p3);
            Calculate(p3, true, p4);

            Assert.True(p3.Speed.IsUnset);
            Assert.True(p3.VerticalSpeed.IsUnset);
            Assert.True(p2.Acceleration.IsUnset);
            Assert.Equal(10, (double)p4.Speed.Value, 6);
            Assert.Equal(1, (double)p4.VerticalSpeed.Value, 6);
        }

        [Fact]
        public void AverageOfPointsSpanningNoRangeIsNotTaken()
        {
            // A single point, or the same point twice, spans no distance range, so no average
            // point is made and null is returned.
            var p = VirtualTrackPoint.CreateFirst();
            p.Elevation = p.Rised = p.Fallen = p.RisedJoined = p.FallenJoined = (Distance)0;
            Func<ITrackPoint, double> byDistance = t => t.DistanceJoined.GetDoubleValue();

            Assert.Null(VirtualTrackPoint.GetAvgPoint(new List<ITrackPoint> { p }, byDistance));
            Assert.Null(VirtualTrackPoint.GetAvgPoint(new List<ITrackPoint> { p, p }, byDistance));
        }

        [Fact]
        public void DistanceDeltaWithoutPreviousPointIsUnsetAndLeavesTheDuration()
        {
            var p1 = Point(0, 0, null);
            p1.DurationDeltaJoined = TimeSpan.FromSeconds(5);
            // With no previous point, the distance delta stays unset and the 5 s duration delta
            // set beforehand is kept. p2 gets 100 − 0 = 100.
            DistanceDeltaCalculator.Calculate(null, false, p1);
            var p2 = Point(100, 10, null);
            DistanceDeltaCalculator.Calculate(p1, true, p2);

            Assert.True(p1.DistanceDeltaJoined.IsUnset);
            Assert.Equal(5, p1.DurationDeltaJoined.Value.TotalSeconds, 6);
            Assert.Equal(100, (double)p2.DistanceDeltaJoined.Value, 6);
        }
    }
}
