/*
 * Computes per-point and whole-track statistics for a GPS track held as segments of point view
 * models: distance, duration, climb and descent, elevation peaks and valleys, and average speed.
 * Calculate makes two passes: the first walks every point across all segments to set position
 * flags and distances, and the second processes each segment point by point for time, elevation,
 * extremes and the speed, vertical speed, acceleration and slope calculators. Most values come in
 * two forms: Joined values run across segment boundaries and include the gaps between segments,
 * while the plain ones add nothing for the step from one segment into the next. A shared
 * TrackCalculationContext holds earlier points and is updated only after each point is computed.
 * Per-segment totals are written to a segment when the next one starts.
 */
using System;
using System.Linq;
using Calririx.GpxExplorer.ViewModel;
using Azimuth = Calririx.Common.Azimuth;
using Distance = Calririx.Common.Distance;
using Speed = Calririx.Common.Speed;

namespace Calririx.GpxExplorer.Computing
{
    // calculations with lowest granularity - point 
    class TrackCalculationHelper
    {
        /// <summary>
        /// Hysteresis for peak and valley detection, in the units of Source.Elevation. A swing must
        /// exceed this before the opposite extreme is marked, and the first direction in a segment
        /// needs a range of at least this.
        /// </summary>
        private const double elevationExtremeLimit = 10;

        /// <summary>
        /// Segment whose statistics are still pending; StartNewSegment writes them when the next
        /// segment begins or on the final call with null.
        /// </summary>
        TrackSegmentVM parentSegment;
        /// <summary>
        /// Running index over all points; it starts at -1 because ProcessPoint increments before
        /// assigning, so the first point gets 0.
        /// </summary>
        int number = -1;
        /// <summary>
        /// Reset to -1 by StartNewSegment, so points are numbered from 0 within each segment.
        /// </summary>
        int numberInSegment = -1;
        /// <summary>
        /// Incremented once per segment, so the first segment is 0; also the value written to the
        /// segment's Num when it is flushed.
        /// </summary>
        int segmentNumber = -1;
        /// <summary>
        /// Holds previously processed points; it is read while a point is computed and updated only
        /// after that.
        /// </summary>
        private TrackCalculationContext context = new TrackCalculationContext();
        private TrackVM track;

        private MVVM.CollectionWrapper<Data.TrackSegment, TrackSegmentVM> segments;

        /// <summary>
        /// In-segment running totals of the last point with time or elevation. The first such point
        /// after a segment boundary repeats them, so Duration, Rised and Fallen do not grow across
        /// the gap.
        /// </summary>
        TimeSpan lastDuration;
        Distance lastRised;
        Distance lastFallen;

        /// <summary>
        /// Highest and lowest points since the last marked extreme; the one opposite the last
        /// marked extreme is the candidate for the next mark.
        /// </summary>
        private TrackPointVM eleMax;
        private TrackPointVM eleMin;
        /// <summary>
        /// Null until a first extreme is marked in the segment; true if the last marked extreme was
        /// a maximum, false if a minimum.
        /// </summary>
        private bool? lastMax;

        /// <summary>
        /// Sums of distance and seconds over timed steps within segments; AvgSpeed is their ratio,
        /// so it is weighted by time rather than averaged per step.
        /// </summary>
        private double avgSpeedDistance = 0;
        private double avgSpeedTime = 0;

        /// <summary>
        /// Same sums, but also counting steps that cross a segment boundary.
        /// </summary>
        private double avgSpeedDistanceJoined = 0;
        private double avgSpeedTimeJoined = 0;

        public TrackCalculationHelper(TrackVM track)
        {
            this.track = track;
            segments = track.Segments;
        }

        public void Calculate()
        {
            // prev is not reset between segments, so the DistanceJoined of a segment's first point
            // includes the gap from the previous segment's last point.
            TrackPointVM prev = null;
            for (int i = 0; i < segments.Count; i++)
            {
                TrackSegmentVM segment = segments[i];
                bool firstSegmentInTrack = i == 0;
                bool lastSegmentInTrack = i == (segments.Count - 1);
                // Distances for all points are filled before the second pass because CalculateTime
                // reads Distance and DistanceJoined of the current point and of earlier timed
                // points.
                for (int j = 0; j < segment.Points.Count; j++)
                {
                    TrackPointVM p = segment.Points[j];
                    p.Flag = GetFlag(firstSegmentInTrack,lastSegmentInTrack,j == 0,j == segment.Points.Count - 1);
                    CalculateDistance(p, prev, j == 0);
                    prev = p;
                }
            }

            // Each segment is opened, which flushes the previous one. Its extreme tracking is then
            // reset, its points are processed in order, and any pending extreme is marked.
            foreach (TrackSegmentVM segment in segments)
            {
                StartNewSegment(segment);
                BeginDetermineElevationExtremes();
                foreach (TrackPointVM point in segment.Points)
                {
                    ProcessPoint(point);
                }
                EndDetermineElevationExtremes();
            }

            // A null segment only flushes the statistics of the last segment.
            StartNewSegment(null);
            // context.Last is null when no point was processed, and then all totals keep their
            // defaults.
            if (context.Last != null)
            {
                Distance = context.Last.Distance.Value;
                DistanceJoined = context.Last.DistanceJoined.Value;

                TrackPointVM lastWithTime = context.LastWithTime;
                TrackPointVM lastWithElevation = context.LastWithElevation;
                if (lastWithTime != null)
                {
                    // Totals come from the last point with a time, since later points without one
                    // carry unavailable durations.
                    if (lastWithTime.Duration.HasValue) Duration = lastWithTime.Duration.Value;
                    if (lastWithTime.DurationJoined.HasValue) DurationJoined = lastWithTime.DurationJoined.Value;
                }
                else
                {
                    Duration = null;
                    DurationJoined = null;
                }

                if (lastWithElevation != null)
                {
                    if (lastWithElevation.Rised.HasValue) Rised = lastWithElevation.Rised.Value;
                    if (lastWithElevation.RisedJoined.HasValue) RisedJoined = lastWithElevation.RisedJoined.Value;
                    if (lastWithElevation.Fallen.HasValue) Fallen = lastWithElevation.Fallen.Value;
                    if (lastWithElevation.FallenJoined.HasValue) FallenJoined = lastWithElevation.FallenJoined.Value;
                }
                else
                {
                    Rised = null;
                    RisedJoined = null;
                    Fallen = null;
                    FallenJoined = null;
                }

                // AvgSpeed stays null when no timed step lay within a segment, which also avoids
                // dividing by zero; the unit is distance per second.
                if (avgSpeedTime != 0)
                    AvgSpeed = avgSpeedDistance / avgSpeedTime;

                if (avgSpeedTimeJoined != 0)
                    AvgSpeedJoined = avgSpeedDistanceJoined / avgSpeedTimeJoined;

            }
        }

        /// <summary>
        /// A point that is both first and last in its segment gets the first flag, because
        /// firstInSegment is checked before lastInSegment.
        /// </summary>
        private TrackPointFlag GetFlag(bool firstSegmentInTrack,bool lastSegmentInTrack,bool firstInSegment,bool lastInSegment)
        {
            if (firstInSegment)
            {
                if (firstSegmentInTrack) return TrackPointFlag.FirstInTrack;
                return TrackPointFlag.FirstInSegment;
            }
            if (lastInSegment)
            {
                if (lastSegmentInTrack) return TrackPointFlag.LastInTrack;
                return TrackPointFlag.LastInSegment;
            }
            return TrackPointFlag.None;
        }
        
        /// <summary>
        /// Flushes the pending segment's start and end time, length and number. Unless segment is
        /// null, it then advances the segment counter, resets per-segment numbering and the
        /// context, and makes segment the pending one.
        /// </summary>
        private void StartNewSegment(TrackSegmentVM segment)
        {
            if (context.FirstPointInSegment != null)
            {
                parentSegment.StartTime = context.FirstPointInSegment.Source.Time;
                parentSegment.EndTime = context.Last.Source.Time;

                
                // The plain Distance of a segment's first point equals the previous point's, so
                // this difference is the in-segment length. For example, if the previous segment
                // ends at 500 and this one ends at 800, the length is 300.
                parentSegment.Distance = (Distance)(context.Last.Distance.Value - context.FirstPointInSegment.Distance.Value);
                parentSegment.Num = segmentNumber;
            }
            if (segment == null) return;

            segmentNumber++;
            numberInSegment = -1;
            context.StartNewSegment();

            parentSegment = segment;
        }

        /// <summary>
        /// The context is updated only after Calculate, so while the point is computed, the
        /// context's Last* points are earlier ones.
        /// </summary>
        public void ProcessPoint(TrackPointVM point)
        {
            number++;
            numberInSegment++;
            point.Number = number;
            point.SegmentNumber = segmentNumber;
            point.NumberInSegment = numberInSegment;

            Calculate(point);
            context.ProcessPoint(point);
        }

        private void Calculate(TrackPointVM point)
        {
            CalculateTime(point);
            CalculateElevation(point);
            DetermineElevationExtremes(point);
            // The calculators receive the point after its time and elevation fields are set. Each
            // also gets the earlier reference point and whether that point lies in the same
            // segment.
            SpeedCalculator.Calculate(context.LastWithTime, context.IsLastWithTimeInSegment, point);
            VerticalSpeedCalculator.Calculate(context.LastWithTimeElevation, context.IsLastWithTimeElevationInSegment, point);
            AccelerationCalculator.Calculate(context.LastWithTime, context.IsLastWithTimeInSegment, point);
            SlopeCalculator.Calculate(context.LastWithElevation, context.IsLastWithElevationInSegment, point);
            
        }

        /// <summary>
        /// Marks turning points with hysteresis. A point is flagged Maximum or Minimum only once
        /// the track has moved more than elevationExtremeLimit away from it in the other direction,
        /// so the flag lands on an earlier point, not on the current one.
        /// </summary>
        private void DetermineElevationExtremes(TrackPointVM point)
        {
            point.ElevationLocalExtreme = ElevationExtreme.None;

            // When the context reports that the last point is not in this segment, the candidates
            // are dropped.
            if (!context.IsLastInSegment)
            {
                eleMax = null;
                eleMin = null;
            }
            if (point.Source.Elevation.HasValue)
            {
                Distance ele = point.Source.Elevation.Value;
                bool isMin = false;

                // A new high sets isMin, so the low end of the range is the one that can be
                // confirmed; a new low clears it. On the first point both branches run and isMin
                // ends false.
                if (eleMax == null || ele > eleMax.Source.Elevation)
                {
                    eleMax = point;
                    isMin = true;
                }
                if (eleMin == null || ele < eleMin.Source.Elevation)
                {
                    eleMin = point;
                    isMin = false;
                }

                
                // With no direction yet, the older end is marked once the range reaches the limit.
                // For example, with elevations 100, 105, 112: at 112 the range is 12, the new high
                // makes isMin true, the 100 point becomes Minimum and lastMax turns false.
                if (lastMax == null)
                {
                    if (Math.Abs(eleMax.Source.Elevation.Value - eleMin.Source.Elevation.Value) >= elevationExtremeLimit)
                    {
                        if (isMin) SetLocalEleMin(point);
                        else SetLocalEleMax(point);
                    }
                    return;
                }
                // After a maximum, the code waits for a rise of more than the limit above the
                // lowest point since; that lowest point then becomes Minimum.
                if (lastMax.Value)
                {
                    if (ele - eleMin.Source.Elevation.Value > elevationExtremeLimit)
                    {
                        SetLocalEleMin(point);
                    }
                    return;
                }
                // After a minimum, continuing the example with 120 and then 108: 120 − 108 = 12 >
                // 10, so the 120 point becomes Maximum and 108 becomes the new low candidate.
                if (eleMax.Source.Elevation.Value - ele > elevationExtremeLimit)
                {
                    SetLocalEleMax(point);
                }
            }
        }

        private void BeginDetermineElevationExtremes()
        {
            eleMax = null;
            eleMin = null;
            lastMax = null;
        }

        /// <summary>
        /// At segment end, the pending opposite extreme is marked if the range exceeds the limit,
        /// even without a later reversal. For example, if 120 was marked Maximum and the lowest
        /// later point is 105, the difference of 15 marks 105 as Minimum.
        /// </summary>
        private void EndDetermineElevationExtremes()
        {
            if (lastMax != null && eleMax != null && eleMin != null)
            {
                double diff = eleMax.Source.Elevation.Value - eleMin.Source.Elevation.Value;
                if (diff > elevationExtremeLimit)
                {
                    if (lastMax.Value)
                    {
                        SetLocalEleMin(null);
                    }
                    else
                    {
                        SetLocalEleMax(null);
                    }
                }

            }
        }

        /// <summary>
        /// Flags the pending maximum, restarts the low candidate at current (null at segment end)
        /// and records the direction.
        /// </summary>
        private void SetLocalEleMax(TrackPointVM current)
        {
            eleMax.ElevationLocalExtreme = ElevationExtreme.Maximum;
            eleMin = current;
            lastMax = true;
        }

        /// <summary>
        /// Mirror of SetLocalEleMax: flags the pending minimum and restarts the high candidate at
        /// current.
        /// </summary>
        private void SetLocalEleMin(TrackPointVM current)
        {
            eleMin.ElevationLocalExtreme = ElevationExtreme.Minimum;
            eleMax = current;
            lastMax = false;
        }

        private void ApproximateUnavailableValues(TrackPointVM point)
        {
            
            if (point.Source.Elevation != null && context.LastWithElevation != null)
            {
                ApproximateElevation(context.LastWithElevation, context.IsLastWithElevationInSegment, point);
            }
            if (point.Source.Time != null && context.LastWithTime != null)
            {
                ApproximateTime(context.LastWithTime, context.IsLastWithTimeInSegment, point);
            }     
        }



        private void ApproximateTime(TrackPointVM last, bool isInSegment, TrackPointVM point)
        {
            double diff = point.Distance.GetDoubleValue() - last.Distance.GetDoubleValue();
            double diffJoined = point.DistanceJoined.GetDoubleValue() - last.DistanceJoined.GetDoubleValue();
            double durDiffJoined = point.DurationJoined.GetDoubleValue() - last.DurationJoined.GetDoubleValue();
            double durDiff = point.Duration.GetDoubleValue() - last.Duration.GetDoubleValue();
            for (int i = last.SegmentNumber; i <= point.SegmentNumber; i++)
            {
                TrackSegmentVM seg = segments[i];
                for (int j = (i == last.SegmentNumber) ? last.NumberInSegment : 0; j < seg.Points.Count; j++)
                {
                    if (i == last.SegmentNumber && j == last.NumberInSegment) continue;
                    if (i == point.SegmentNumber && j == point.NumberInSegment) break;
                    TrackPointVM pointInMiddle = seg.Points[j];
                    double coefJoined = (pointInMiddle.DistanceJoined.GetDoubleValue() - last.DistanceJoined.GetDoubleValue()) / diffJoined;
                    if (isInSegment)
                    {
                        double coef = (pointInMiddle.Distance.GetDoubleValue() - last.Distance.GetDoubleValue()) / diff;
                        pointInMiddle.Duration = new TrackPointAttributeValue<TimeSpan>(TimeSpan.FromSeconds(last.Duration.GetDoubleValue() + (durDiff * coef)), true);
                    }

                    pointInMiddle.DurationJoined = new TrackPointAttributeValue<TimeSpan>(TimeSpan.FromSeconds(last.DurationJoined.GetDoubleValue() + (durDiffJoined * coefJoined)), true);
                    pointInMiddle.Time = new TrackPointAttributeValue<DateTime>(new DateTime((long)(last.Time.GetDoubleValue() + (durDiffJoined * coefJoined)) * TimeSpan.TicksPerSecond), true);
                }
            }
        }

        private void ApproximateElevation(TrackPointVM last, bool isInSegment, TrackPointVM point)
        {
            double diff = point.Distance.GetDoubleValue() - last.Distance.GetDoubleValue();
            double diffJoined = point.DistanceJoined.GetDoubleValue() - last.DistanceJoined.GetDoubleValue();
            double fallenDiffJoined = point.FallenJoined.GetDoubleValue() - last.FallenJoined.GetDoubleValue();
            double fallenDiff = point.Fallen.GetDoubleValue() - last.Fallen.GetDoubleValue();
            double risedDiffJoined = point.RisedJoined.GetDoubleValue() - last.RisedJoined.GetDoubleValue();
            double risedDiff = point.Rised.GetDoubleValue() - last.Rised.GetDoubleValue();
            double eleDiff = point.Elevation.GetDoubleValue() - last.Elevation.GetDoubleValue();
            foreach (TrackPointVM pointInMiddle in track.GetPoints(last.SegmentNumber, last.NumberInSegment, point.SegmentNumber, point.NumberInSegment, false, false))
            {
                double coefJoined = (pointInMiddle.DistanceJoined.GetDoubleValue() - last.DistanceJoined.GetDoubleValue()) / diffJoined;
                if (isInSegment)
                {
                    double coef = (pointInMiddle.Distance.GetDoubleValue() - last.Distance.GetDoubleValue()) / diff;
                    pointInMiddle.Fallen = new TrackPointAttributeValue<Distance>((Distance)(last.Fallen.GetDoubleValue() + (fallenDiff * coef)), true);
                    pointInMiddle.Rised = new TrackPointAttributeValue<Distance>((Distance)(last.Rised.GetDoubleValue() + (risedDiff * coef)), true);
                }

                pointInMiddle.FallenJoined = new TrackPointAttributeValue<Distance>((Distance)(last.FallenJoined.GetDoubleValue() + (fallenDiffJoined * coefJoined)), true);
                pointInMiddle.RisedJoined = new TrackPointAttributeValue<Distance>((Distance)(last.RisedJoined.GetDoubleValue() + (risedDiffJoined * coefJoined)), true);
                pointInMiddle.Elevation = new TrackPointAttributeValue<Distance>((Distance)(last.Elevation.GetDoubleValue() + (eleDiff * coefJoined)), true);
            }
        }

        /// <summary>
        /// Climb and descent accumulate from the last point that had an elevation, skipping points
        /// without one. Fallen values sum negative differences, so they are zero or negative.
        /// </summary>
        private void CalculateElevation(TrackPointVM point)
        {
            TrackPointVM lastWithEle = context.LastWithElevation;
            if (point.Source.Elevation != null)
            {
                point.Elevation = new TrackPointAttributeValue<Distance>((Distance)point.Source.Elevation.Value.GetValue());
            }
            else
            {
                point.Elevation = TrackPointAttributeValue<Distance>.CreateUnavailable();
            }
            if (lastWithEle != null && point.Source.Elevation != null)
            {

                // For example, RisedJoined 30, FallenJoined -12 and a drop of 4 give 30 and -16.
                double diff = point.Source.Elevation.Value - lastWithEle.Source.Elevation.Value;
                point.RisedJoined = lastWithEle.RisedJoined.Value + Math.Max(0, diff);
                point.FallenJoined = lastWithEle.FallenJoined.Value + Math.Min(0, diff);
                point.ElevationDeltaJoined = (Distance)diff;
                // Across a segment boundary the plain Rised and Fallen repeat the last in-segment
                // totals, so the height change over the gap counts only in the Joined values.
                if (context.IsLastWithElevationInSegment)
                {
                    lastRised = lastWithEle.Rised.Value + Math.Max(0, diff);
                    lastFallen = lastWithEle.Fallen.Value + Math.Min(0, diff);
                    point.Rised = lastRised;
                    point.Fallen = lastFallen;
                    point.HasElevationDelta = true;
                }
                else
                {
                    point.Rised = lastRised;
                    point.Fallen = lastFallen;
                    point.HasElevationDelta = false;
                }
            }
            else
            {
                // The first point with an elevation starts the totals at zero; with no earlier
                // value there is no delta.
                if (point.Source.Elevation != null)
                {
                    point.RisedJoined = (Distance)0;
                    point.FallenJoined = (Distance)0;
                    point.Fallen = (Distance)0;
                    point.Rised = (Distance)0;
                    point.ElevationDeltaJoined = TrackPointAttributeValue<Distance>.CreateUnset();
                    point.HasElevationDelta = false;
                }
                else
                {
                    point.RisedJoined = TrackPointAttributeValue<Distance>.CreateUnavailable();
                    point.FallenJoined = TrackPointAttributeValue<Distance>.CreateUnavailable();
                    point.Fallen = TrackPointAttributeValue<Distance>.CreateUnavailable();
                    point.Rised = TrackPointAttributeValue<Distance>.CreateUnavailable();
                    point.ElevationDeltaJoined = TrackPointAttributeValue<Distance>.CreateUnavailable();
                    point.HasElevationDelta = true;
                }
            }
        }

        /// <summary>
        /// Durations follow the same pattern as elevation: they are measured from the last point
        /// with a time, and plain Duration is frozen across segment boundaries.
        /// </summary>
        private void CalculateTime(TrackPointVM point)
        {
            TrackPointVM lastWithTime = context.LastWithTime;
            if (point.Source.Time != null)
            {
                point.Time = point.Source.Time.Value;
            }
            else
            {
                point.Time = TrackPointAttributeValue<DateTime>.CreateUnavailable();
            }

            if (lastWithTime != null && point.Source.Time != null)
            {
                TimeSpan diff = point.Source.Time.Value - lastWithTime.Source.Time.Value;
                point.DurationDeltaJoined = diff;
                point.DurationJoined = lastWithTime.DurationJoined.Value + diff;
                if (context.IsLastWithTimeInSegment)
                {
                    lastDuration = lastWithTime.Duration.Value + diff;
                    point.Duration = lastDuration;
                    point.HasDurationDelta = true;

                    // For example, a step from Distance 1000 to 1060 over 20 s adds 60 and 20 to
                    // both pairs of average-speed sums.
                    avgSpeedTime += diff.TotalSeconds;
                    avgSpeedDistance += point.Distance.Value - lastWithTime.Distance.Value;

                    avgSpeedTimeJoined += diff.TotalSeconds;
                    avgSpeedDistanceJoined += point.DistanceJoined.Value - lastWithTime.DistanceJoined.Value;
                }
                else
                {
                    // The pause between segments is added to DurationJoined and the joined average
                    // only.
                    point.Duration = lastDuration;
                    point.HasDurationDelta = false;

                    avgSpeedTimeJoined += diff.TotalSeconds;
                    avgSpeedDistanceJoined += point.DistanceJoined.Value - lastWithTime.DistanceJoined.Value;
                }
            }
            else
            {
                if (point.Source.Time != null)
                {
                    // The first timed point starts both durations at zero.
                    point.Duration = TimeSpan.Zero;
                    point.DurationJoined = TimeSpan.Zero;
                    point.DurationDeltaJoined = TrackPointAttributeValue<TimeSpan>.CreateUnset();
                    point.HasDurationDelta = false;
                }
                else
                {
                    point.Duration = TrackPointAttributeValue<TimeSpan>.CreateUnavailable();
                    point.DurationJoined = TrackPointAttributeValue<TimeSpan>.CreateUnavailable();
                    point.DurationDeltaJoined = TrackPointAttributeValue<TimeSpan>.CreateUnavailable();
                    point.HasDurationDelta = true;
                }
            }
        }

        /// <summary>
        /// Steps from the previous point in track order, whatever its segment; previous is null
        /// only for the track's first point.
        /// </summary>
        private void CalculateDistance(TrackPointVM point, TrackPointVM previous, bool isFirstInSegment)
        {
            if (previous != null)
            {

                // Subtracting the two positions gives the step length between them.
                Distance dist = previous.Source.Position - point.Source.Position;
                point.DistanceDeltaJoined = dist;

                point.DistanceJoined = previous.DistanceJoined.Value + dist;
                point.AzimuthJoined = (Azimuth)Azimuth.GetAzimuth(previous.GetPos(), point.GetPos());
                if (!isFirstInSegment)
                {

                    point.Distance = previous.Distance.Value + dist;
                }
                else
                {
                    // The first point of a later segment copies the previous plain Distance, so
                    // the gap is left out of Distance but kept in DistanceJoined.
                    point.Distance = previous.Distance;
                }
            }
            else
            {
                // The track's first point starts both distances at zero and has no step length or
                // azimuth.
                point.DistanceJoined = (Distance)0;
                point.Distance = (Distance)0;
                point.DistanceDeltaJoined = TrackPointAttributeValue<Distance>.CreateUnset();
                point.AzimuthJoined = TrackPointAttributeValue<Azimuth>.CreateUnset();
            }
        }

        /// <summary>
        /// Track totals set at the end of Calculate; the nullable ones are null when no point had a
        /// time or an elevation.
        /// </summary>
        public double DistanceJoined { get; private set; }

        public double Distance { get; private set; }

        public TimeSpan? DurationJoined { get; private set; }

        public TimeSpan? Duration { get; private set; }

        public double? Rised { get; private set; }

        public double? RisedJoined { get; private set; }

        public double? Fallen { get; private set; }

        public double? FallenJoined { get; private set; }

        /// <summary>
        /// Distance per second over timed steps; null when there was no such step.
        /// </summary>
        public double? AvgSpeed { get; private set; }
        public double? AvgSpeedJoined { get; private set; }
    }

}
