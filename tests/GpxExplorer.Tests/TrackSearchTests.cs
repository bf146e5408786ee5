/*
 * Runs the position search on straight tracks at latitude 50, then checks the position and
 * elevation that a time result interpolates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.Data.GPX;
using Calririx.GpxExplorer.ViewModel;
using Xunit;

namespace Calririx.GpxExplorer.Tests
{
    // Search by position (FindPositionHelper, as TrackVM.FindPosition runs it) and by time (FindTimeResult).
    public class TrackSearchTests
    {
        // 0.001 degree of longitude at latitude 50 is about 71.7 m; the searched point is about 11 m north of the line
        static readonly GpsCoordinates Searched = new GpsCoordinates(50.0001, 14.005);

        /// <summary>
        /// Every point lies at latitude 50 and only its longitude varies. Its elevation is optional
        /// and is null when not given.
        /// </summary>
        static TrackPointVM Point(double lon, double? elevation = null)
        {
            var p = new GpxTrackPoint();
            p.Position = new GpsCoordinates(50, lon);
            p.Elevation = elevation.HasValue ? (Distance?)elevation.Value : null;
            return new TrackPointVM(p);
        }

        /// <summary>
        /// Each argument array is one segment, wrapped as a sequence of IPoint. The search always
        /// uses the same Searched point and the distance arguments 50 and 100.
        /// </summary>
        static List<FindPositionResult> Find(bool searchInGaps, params TrackPointVM[][] segments)
        {
            var args = new FindPositionArgs((Distance)50, (Distance)100, searchInGaps);
            var helper = new FindPositionHelper(args, segments.Select(s => s.Cast<IPoint>()));
            return helper.GetResult(Searched).ToList();
        }

        [Fact]
        public void FindsTheNearestPlaceOnTheTrack()
        {
            var a = Point(14.000);
            // The searched longitude 14.005 lies halfway between 14.000 and 14.010, so the result
            // is on the first leg with parameter 0.5. The distance is about 11 m, the 0.0001
            // degree of latitude between them.
            var result = Find(false, new[] { a, Point(14.010), Point(14.020) }).Single();

            Assert.Same(a, result.PreviousPoint);
            Assert.Equal(0.5, result.Parameter, 2);
            Assert.InRange((double)result.Distance, 10, 12.5);
        }

        [Fact]
        public void TrackPassingTwiceGivesTwoResults()
        {
            var c = Point(14.030);
            // The track runs 14.000, 14.010, 14.030, 13.990. It passes 14.005 on its first leg and
            // again on the leg back from c, so the second result starts at c.
            var results = Find(false, new[] { Point(14.000), Point(14.010), c, Point(13.990) });

            Assert.Equal(2, results.Count);
            Assert.Same(c, results[1].PreviousPoint);
        }

        [Fact]
        public void GapBetweenSegmentsIsSearchedOnlyWhenAsked()
        {
            var b = Point(14.004);
            var first = new[] { Point(14.000), b };
            var second = new[] { Point(14.006), Point(14.010) };

            // 14.005 lies between b at 14.004 and the next segment's 14.006, so it is found only
            // when the gap joining the segments is searched, on the stretch starting at b.
            Assert.Empty(Find(false, first, second));
            Assert.Same(b, Find(true, first, second).Single().PreviousPoint);
        }

        [Fact]
        public void FindTimeResultInterpolatesPositionAndElevation()
        {
            // A fraction of 0.25 gives longitude 14.000 + 0.25 × 0.010 = 14.0025 and elevation 100
            // + 0.25 × 100 = 125.
            var result = new FindTimeResult(Point(14.000, 100), Point(14.010, 200), 0.25);

            Assert.Equal(14.0025, result.Position.LonTotalDegree, 6);
            Assert.Equal(50, result.Position.LatTotalDegree, 6);
            Assert.Equal(125, (double)result.Elevation.Value, 6);
            // A fraction past 1, here 1.5, throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new FindTimeResult(Point(14.000), Point(14.010), 1.5));
        }
    }
}
