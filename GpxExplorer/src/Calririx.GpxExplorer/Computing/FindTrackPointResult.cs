using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
    /// <summary>
    /// A place on a track between PreviousPoint and the next point, Parameter (0-1) of the way.
    /// </summary>
    public class FindTrackPointResult
    {
        /// <summary>
        /// Stores the values as given; unlike FindTimeResult, the parameter range is not checked
        /// here.
        /// </summary>
        public FindTrackPointResult(TrackPointVM previousPoint, double parameter, bool differentSegment)
        {
            PreviousPoint = previousPoint;
            Parameter = parameter;
            DifferentSegment = differentSegment;
        }

        public TrackPointVM PreviousPoint { get; private set; }
        public double Parameter { get; private set; }
        /// <summary>The next point lies in the following segment (the place is in a gap).</summary>
        public bool DifferentSegment { get; private set; }
    }
}
