/*
 * Fills a track point's elapsed-time delta from the nearest earlier point that had a time.
 * HasDurationDelta is set true only when the point closes a segment or has no time.
 * SlopeCalculator uses the same pattern for elevation.
 */
using System;
using Calririx.GpxExplorer.Data;
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
  public class DurationDeltaCalculator
  {

    /// <summary>
    /// Assumes lastWithTime, when given, has DurationJoined set. For example, a point at 00:10:30
    /// after one at 00:08:00 gets a delta of 00:02:30.
    /// </summary>
    public static void Calculate(ITrackPoint lastWithTime, bool isLastInSegment, ITrackPoint point)
    {
      if (lastWithTime != null)
      {
        if (point.DurationJoined.HasValue)
        {
          TimeSpan delta = point.DurationJoined.Value - lastWithTime.DurationJoined.Value;
          point.DurationDeltaJoined = delta;

          if (isLastInSegment)
          {
            point.HasDurationDelta = true;
          }
          else
          {
            point.HasDurationDelta = false;
          }

          return;
        }
      }

      // Reached for the first timed point, whose delta is unset, and for points with no time at
      // all, whose delta is unavailable.
      if (point.DurationJoined.HasValue)
      {
        point.HasDurationDelta = false;
				point.DurationDeltaJoined = TrackPointAttributeValue<TimeSpan>.CreateUnset();
      }
      else
      {
        point.HasDurationDelta = true;
				point.DurationDeltaJoined = TrackPointAttributeValue<TimeSpan>.CreateUnavailable();
      }
    }

  }
}
