/*
 * Plain segment with no backing file format, cloned by converting to its own type, which copies
 * every point.
 */
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Data
{
    public class TrackSegmentDefault : TrackSegment
    {
        public TrackSegmentDefault()
        {
            Points = new ObservableCollectionEx<TrackPoint>();
        }




        public override object Clone()
        {
            return this.ConvertTo<TrackSegmentDefault>();
        }
    }
}
