/*
 * Wraps a GPX serialization segment (trksegType) as an editable TrackSegment. The constructor
 * builds GpxTrackPoint wrappers from the trkpt list. GetUnderlayingObject writes the current
 * Points back into that list before returning it. Clone goes through that rebuilt data.
 */
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using Calririx.MVVM;
using Calririx.Common;

namespace Calririx.GpxExplorer.Data.GPX
{
    public class GpxTrackSegment : TrackSegment, IGpxObject
    {

        private trksegType data;

        public GpxTrackSegment(trksegType data)
        {
            this.data = data;
            this.Points = new ObservableCollectionEx<TrackPoint>();
            foreach (wptType tp in data.trkpt)
            {
                Points.Add(new GpxTrackPoint(tp));
            }
        }

        public GpxTrackSegment() : this(new trksegType())
        {
        }

        public object GetUnderlayingObject()
        {
            // Clearing first keeps repeated calls from duplicating points, so trkpt mirrors Points
            // in their current order.
            data.trkpt.Clear();
            wptType pointData;
            foreach (TrackPoint point in Points)
            {
                // Points of another TrackPoint type are converted to GpxTrackPoint first, so every
                // entry can supply a wptType.
                if (point is GpxTrackPoint)
                    pointData = (wptType)((GpxTrackPoint)point).GetUnderlayingObject();
                else
                    pointData = (wptType)point.ConvertTo<GpxTrackPoint>().GetUnderlayingObject();

                data.trkpt.Add(pointData);
            }
            return data;
        }

        public override object Clone()
        {
            // The data is synced before it is deep-copied, and the new segment builds its own
            // point wrappers from that copy.
            return new GpxTrackSegment((trksegType)DeepClone.Clone<object>(this.GetUnderlayingObject()));
        }
    }
}
