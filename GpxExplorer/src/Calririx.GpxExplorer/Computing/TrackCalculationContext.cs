/*
 * Tracks, as a track's points are fed in order, the latest point overall and the latest one with a
 * time, an elevation or both. A flag beside each records whether that point was seen since the
 * last StartNewSegment. The point references outlive segment starts, so a caller can still reach a
 * previous point across a gap and tell it is one by its false flag.
 */
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
    /// <summary>
    /// Remembers the last processed points of a track (any, with time, with elevation, with both)
    /// and whether they lie in the segment being processed.
    /// </summary>
    class TrackCalculationContext
    {
        public TrackPointVM Last { get; private set; }
        public TrackPointVM LastWithTime { get; private set; }
        public TrackPointVM LastWithElevation { get; private set; }
        public TrackPointVM LastWithTimeElevation { get; private set; }
        public TrackPointVM FirstPointInSegment { get; private set; }

        public bool IsLastInSegment { get; private set; }
        public bool IsLastWithTimeInSegment { get; private set; }
        public bool IsLastWithElevationInSegment { get; private set; }
        public bool IsLastWithTimeElevationInSegment { get; private set; }

        /// <summary>
        /// Clears only FirstPointInSegment and the flags; Last, LastWithTime and the others keep
        /// pointing into the previous segment.
        /// </summary>
        public void StartNewSegment()
        {
            FirstPointInSegment = null;
            IsLastInSegment = false;
            IsLastWithTimeInSegment = false;
            IsLastWithElevationInSegment = false;
            IsLastWithTimeElevationInSegment = false;
        }

        public void ProcessPoint(TrackPointVM point)
        {
            // The first point after a reset, or the first point ever, becomes the segment's first
            // point.
            if (FirstPointInSegment == null)
                FirstPointInSegment = point;

            Last = point;
            IsLastInSegment = true;

            // Time and elevation come from the nullable values of the underlying source point.
            bool hasTime = point.Source.Time.HasValue;
            bool hasElevation = point.Source.Elevation.HasValue;
            if (hasTime)
            {
                LastWithTime = point;
                IsLastWithTimeInSegment = true;
            }
            if (hasElevation)
            {
                LastWithElevation = point;
                IsLastWithElevationInSegment = true;
            }
            // A point with both values updates all four slots at once.
            if (hasTime && hasElevation)
            {
                LastWithTimeElevation = point;
                IsLastWithTimeElevationInSegment = true;
            }
        }
    }
}
