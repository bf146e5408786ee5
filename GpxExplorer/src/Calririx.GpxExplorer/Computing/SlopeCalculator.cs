/*
 * Computes the slope between a track point and the nearest earlier point with elevation, as the
 * elevation change divided by the joined-distance change. It uses the same unset and unavailable
 * rules as the duration delta.
 */
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
  public class SlopeCalculator
  {


    /// <summary>
    /// Assumes lastWithHeight, when given, has Elevation set. For example, elevation 120 at
    /// distance 1500 after elevation 100 at distance 1000 gives 20 / 500 = 0.04 before the cast to
    /// Slope.
    /// </summary>
    public static void Calculate(ITrackPoint lastWithHeight, bool isLastInSegment, ITrackPoint point)
    {
      if (lastWithHeight != null)
      {
        // points at the same distance give no slope: it is unset, as at the first point with elevation
        if (point.Elevation.HasValue && point.DistanceJoined.Value != lastWithHeight.DistanceJoined.Value)
        {
          double elevationDifference = (double)point.Elevation.Value - (double)lastWithHeight.Elevation.Value;
          Slope slope = (Slope)(elevationDifference / ((double)point.DistanceJoined.Value - (double)lastWithHeight.DistanceJoined.Value));
          point.SlopeJoined = slope;

          if (isLastInSegment)
          {
            point.HasSlope = true;
          }
          else
          {
            point.HasSlope = false;
          }
          return;
        }
      }

      // Reached when there is no earlier point with height, when this point has no elevation, or
      // when both points are at the same distance.
      if (point.Elevation.HasValue)
      {
        point.SlopeJoined = TrackPointAttributeValue<Slope>.CreateUnset();
        point.HasSlope = false;
      }
      else
      {
        point.SlopeJoined = TrackPointAttributeValue<Slope>.CreateUnavailable();
        point.HasSlope = true;
      }
    }
  }
}
