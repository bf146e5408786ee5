/*
 * Wraps a TrackSegment for the view. The static constructor registers a "Points" wrapper that
 * exposes the segment's points as TrackPointVM items, and the Points property reads it back by
 * that name. Distance, times and Num are set from inside the assembly.
 */
using System;
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.ViewModel
{
	public class TrackSegmentVM : Wrapper<TrackSegment>, IGpsData
	{
		static TrackSegmentVM()
		{
			// The conversion casts the source collection, so TrackSegment.Points must be an
			// ObservableCollectionEx<TrackPoint>.
			WrapProperty(new PropertyWrapperInfo<TrackSegment>("Points",
				r => r.Points,
				null,
				o => new CollectionWrapper<TrackPoint, TrackPointVM>((ObservableCollectionEx<TrackPoint>)o),
				false)
				);
		}

		public TrackSegmentVM(TrackSegment source) : base(source) { }

		public CollectionWrapper<TrackPoint, TrackPointVM> Points { get { return (CollectionWrapper<TrackPoint, TrackPointVM>)GetWrapper("Points"); } }

		public Distance Distance { get; internal set; }
		public DateTime? StartTime { get; internal set; }
		public DateTime? EndTime { get; internal set; }

		public int Num { get; internal set; }

		/// <summary>
		/// Gives null unless both times are known; for example, a start of 10:00 and an end of
		/// 10:45 give 45 minutes.
		/// </summary>
		public TimeSpan? Duration
		{
			get
			{
				if (StartTime != null && EndTime != null)
					return EndTime - StartTime;
				return null;
			}
		}

		public void GetBounds(BoundsBuilder builder)
		{
			foreach(var p in Points)
				builder.AddPoint(p.GetPos());
		}
	}
}
