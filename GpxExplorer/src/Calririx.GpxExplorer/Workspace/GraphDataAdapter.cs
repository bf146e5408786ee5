/*
 * Places track data on a graph instead of a map. Each track point becomes a point whose x and y
 * come from the chosen track point attributes. Waypoints, photos, route points and search requests
 * get no position. Search results found in a track are placed by interpolating between the
 * neighbouring track points with the result's parameter, and the three Show flags filter them by
 * the kind of item searched. Changing a flag invalidates only the matching result types, while
 * changing an attribute or XJoined invalidates everything.
 */
using System;
using System.Windows;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;
using Calririx.CoordinateSystem2D;

namespace Calririx.GpxExplorer.Workspace
{
	public class GraphDataAdapter : DataAdapter
	{
		bool showPhotos;
		bool showSearchResults;
		bool showWaypoints;

		TrackPointAttributeInfo yAttribute;
		TrackPointAttributeInfo xAttribute;
		bool xJoined;

		public GraphDataAdapter(DataModel model, SearchService searchService, DataView view)
			: base(model, searchService, view)
		{
			Thickness = 1;
		}

		public bool ShowPhotos
		{
			get { return showPhotos; }
			set
			{
				showPhotos = value;
				Invalidate(DataAdapterItemType.SearchPhotoResult);
			}
		}

		public bool ShowSearchResults
		{
			get { return showSearchResults; }
			set
			{
				showSearchResults = value;
				// Both time-based and position-based search results depend on this flag, so both
				// are redrawn.
				Invalidate(DataAdapterItemType.SearchTimeResult);
				Invalidate(DataAdapterItemType.SearchPositionResult);
			}
		}

		public bool ShowWaypoints
		{
			get { return showWaypoints; }
			set
			{
				showWaypoints = value;
				Invalidate(DataAdapterItemType.SearchWaypointResult);
			}
		}

		/// <summary>
		/// YAttribute must be set before track positions are requested, because
		/// GetTrackPointPosition and GetGraphConstantInfo read its Type without a null check.
		/// </summary>
		public TrackPointAttributeInfo YAttribute
		{
			get { return yAttribute; }
			set
			{
				yAttribute = value;
				Invalidate();
			}
		}

		public TrackPointAttributeInfo XAttribute
		{
			get { return xAttribute; }
			set
			{
				xAttribute = value;
				Invalidate();
			}
		}

		public bool XJoined
		{
			get { return xJoined; }
			set
			{
				xJoined = value;
				Invalidate();
			}
		}

		protected override Point? GetSearchRequestPosition(SearchRequest request)
		{
			return null;
		}

		/// <summary>
		/// Results found outside a track give null. The neighbouring points stored in the original
		/// result are cast to TrackPointVM, so they must be track point view models.
		/// </summary>
		protected override Point? GetSearchResultPosition(SearchResult result)
		{
			var track = result.FoundIn as TrackVM;

			if (track == null)
				return null;

			if (!showPhotos && result.SearchedItem is LocatedPhoto)
				return null;

			if (!showWaypoints && result.SearchedItem is WaypointVM)
				return null;

			if (!showSearchResults && result.SearchedItem is SearchRequest)
				return null;

			return GetValue(track, (TrackPointVM)result.OriginalResult.PreviousPoint, (TrackPointVM)result.OriginalResult.NextPoint, result.OriginalResult.Parameter);
		}

		protected override Point? GetPhotoPosition(LocatedPhoto photo)
		{
			return null;
		}

		protected override Point? GetWaypointPosition(WaypointVM waypoint)
		{
			return null;
		}

		/// <summary>
		/// With a Type2 y attribute, a point that has no previous point but does have a next one
		/// takes the next point's values. Every other case uses the current point.
		/// </summary>
		protected override Point? GetTrackPointPosition(TrackVM track, TrackPointVM previous, TrackPointVM current, TrackPointVM next)
		{
			if (YAttribute.Type == TrackPointAttributeType.Type2)
			{
				if (previous == null && next != null)
					return GetValue(track, next);
				return GetValue(track, current);
			}
			return GetValue(track, current);
		}

		/// <summary>
		/// x uses XJoined and y uses the inherited IncludeGaps flag. If either value is missing,
		/// the result is null and nothing is plotted.
		/// </summary>
		private Point? GetValue(TrackVM track, TrackPointVM previous, TrackPointVM next, double p)
		{
			var xValue = track.GetAttributeValue(XAttribute, XJoined, previous, next, p);
			var yValue = track.GetAttributeValue(YAttribute, IncludeGaps, previous, next, p);

			if (!xValue.HasValue || !yValue.HasValue)
				return null;

			return new Point(xValue.Value, yValue.Value);
		}

		/// <summary>
		/// Same rule as the interpolated version, read directly from one point.
		/// </summary>
		private Point? GetValue(TrackVM track, TrackPointVM point)
		{
			var yValue = point.GetAttributeValue(YAttribute, IncludeGaps);
			var xValue = point.GetAttributeValue(XAttribute, XJoined);

			if (!xValue.HasValue || !yValue.HasValue)
				return null;

			return new Point(xValue.Value, yValue.Value);
		}

		protected override Point? GetRoutePointPosition(RouteVM route, RoutePointVM previous, RoutePointVM current, RoutePointVM next)
		{
			return null;
		}

		protected override AxisOrientation? GetGraphConstantInfo(RouteVM route)
		{
			return null;
		}

		/// <summary>
		/// Tracks plotted with a Type2 y attribute report a horizontal axis orientation; all other
		/// tracks and every route report none.
		/// </summary>
		protected override AxisOrientation? GetGraphConstantInfo(TrackVM track)
		{
			if (YAttribute.Type == TrackPointAttributeType.Type2)
				return AxisOrientation.Horizontal;
			return null;
		}
	}
}
