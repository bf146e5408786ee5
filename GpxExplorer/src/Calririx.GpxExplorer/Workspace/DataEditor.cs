/*
 * Exposes editing operations on a loaded GPX data model as command objects for the UI to bind to.
 * The constructor stores the model and builds every command, most of them wrapping a private
 * handler that takes an untyped argument. Each handler casts that argument to a view-model type
 * (waypoint, route, track or point) or treats it as a collection. Point removals ask for
 * confirmation first and are wrapped in the model's BeginUpdate/EndUpdate, while route and track
 * rewrites are bracketed by the object's own BeginUpdate/EndUpdate. Dialog windows supply the
 * parameters for simplifying, creating and viewing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calririx.Common;
using Calririx.Common.Extensions;
using Calririx.GpxExplorer.UI;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Localization;
using System.Diagnostics;
namespace Calririx.GpxExplorer.Workspace
{
	public class DataEditor
	{
		/// <summary>
		/// The data model that every handler reads and changes; it is set once in the constructor.
		/// </summary>
		DataModel model;

		#region Private attributes
		GenericCommand createGeocacheInfo;
		GenericCommand removeGeocacheInfo;
		GenericCommand viewGeocacheCommand;
		GenericCommand openGeocacheCommand;
		#endregion

		#region Public properties
		public GenericCommand CreateGeocacheInfo
		{
			get { return createGeocacheInfo; }
		}

		public GenericCommand RemoveGeocacheInfo
		{
			get { return removeGeocacheInfo; }
		}

		public GenericCommand ViewGeocacheCommand
		{
			get { return viewGeocacheCommand; }
		}

		public GenericCommand OpenGeocacheCommand
		{
			get { return openGeocacheCommand; }
		}

		public GenericCommand RemoveTrackPointsCommand
		{
			get;
			private set;
		}

		public GenericCommand RemoveRoutePointsCommand
		{
			get;
			private set;
		}

		public GenericCommand SimplifyTrackCommand
		{
			get;
			private set;
		}

		public GenericCommand CreateWaypointCommand
		{
			get;
			private set;
		}

		public GenericCommand CreateRouteCommand
		{
			get;
			private set;
		}

		public GenericCommand SortObjectsCommand
		{
			get;
			private set;
		}

		public GenericCommand MakeVisibleCommand
		{
			get;
			private set;
		}

		public GenericCommand MakeInvisibleCommand
		{
			get;
			private set;
		}

		public GenericCommand InvertVisibilityCommand
		{
			get;
			private set;
		}

		public GenericCommand InvertSelectionCommand
		{
			get;
			private set;
		}

		public GenericCommand ReverseRouteCommand
		{
			get;
			private set;
		}

		public GenericCommand ReverseTrackCommand
		{
			get;
			private set;
		}

		public GenericCommand RemoveTrackTimestampCommand
		{
			get;
			private set;
		}

		public GenericCommand RemoveTrackElevationCommand
		{
			get;
			private set;
		}

		public GenericCommand FlattenTrackCommand
		{
			get;
			private set;
		}

		public GenericCommand EditTrackPointCommand
		{
			get;
			private set;
		}

		public GenericCommand EditRoutePointCommand
		{
			get;
			private set;
		}
		#endregion

		/// <summary>
		/// Commands are built here, so every command property is non-null once construction
		/// finishes.
		/// </summary>
		public DataEditor(DataModel model)
		{
			this.model = model;
			CreateCommands();
        }

		private void ViewGeocache(object arg)
		{
		    // The argument goes in through an `as` cast, so an argument of another type reaches
		    // the window as null.
		    GeocacheDetailWindow dialog = new GeocacheDetailWindow(arg as WaypointVM);
            dialog.ShowDialog();
		}

		/// <summary>
		/// The hard cast throws if the argument is not a WaypointVM. An empty name returns
		/// silently. A name starting with "gc" in any case, such as "GC1A2B" or "gc1a2b", is
		/// escaped and opened through Process.Start. Any other name shows a localized error.
		/// </summary>
		private void OpenGeocache( object arg )
		{
			Data.Waypoint waypoint = ((WaypointVM) arg).Source;
			if (string.IsNullOrEmpty( waypoint.Name))
			{
				return;
			}
			string url;
			if (waypoint.Name.StartsWith( "gc", StringComparison.InvariantCultureIgnoreCase ))
			{
				url = "http://www.geocaching.com/seek/cache_details.aspx?wp=" + Uri.EscapeDataString(waypoint.Name) + "&Submit6=Go";
			}
			else
			{
				UserMessages.ShowError(LocalizationManager.Instance.GetString("errorWaypointIsNotGc") );
				return;
			}
			Process.Start( url );
		}

		/// <summary>
		/// Accepts either a single TrackPointVM or any enumerable. For an enumerable, only the
		/// TrackPointVM items are removed and other items are ignored.
		/// </summary>
		public void RemoveTrackPoints(object arg)
		{
            TrackPointVM trkPt = arg as TrackPointVM;
			if( trkPt != null)
			{
				var res = UserMessages.Question(LocalizationManager.Instance.GetString("questionRemoveTrackPoint"),
                    LocalizationManager.Instance.GetString("ok"),
                    LocalizationManager.Instance.GetString("cancel"));
				// A null answer or answer 1 aborts, so a dismissed question counts as cancel.
				if ((res ?? 1) == 1)
				{
					return;
				}

				// The single removal is wrapped in the model's update bracket, the same as the
				// bulk path.
				model.BeginUpdate();
				RemoveTrackPoint(trkPt);
				model.EndUpdate();
				return;
			}
            
			var objs = arg as IEnumerable;
		    if (objs == null)
		    {
		        return;
		    }

			var dres = UserMessages.Question(LocalizationManager.Instance.GetString("questionRemoveTrackPoints"),
				LocalizationManager.Instance.GetString("ok"),
                LocalizationManager.Instance.GetString("cancel"));
			if ((dres ?? 1) == 1)
			{
				return;
			}
            
		    model.BeginUpdate();
			// The items are copied to a list first, so removals that change the source collection
			// (for example, the segment's own point list) do not disturb the loop.
			foreach (var point in objs.OfType<TrackPointVM>().ToList())
			{
                RemoveTrackPoint(point);
			}
		    model.EndUpdate();
		}

        /// <summary>
        /// The parent casts assume the point belongs to a segment and that segment to a track. A
        /// segment left with zero points is removed from its track, but a track left with no
        /// segments is kept.
        /// </summary>
        private void RemoveTrackPoint(TrackPointVM trkPt)
        {
            TrackSegmentVM seg = (TrackSegmentVM)trkPt.Parent;
			seg.Points.Remove(trkPt);
			if (seg.Points.Count == 0)
			{
				TrackVM trk = (TrackVM)seg.Parent;
				trk.Segments.Remove(seg);
			}
        }

        /// <summary>
        /// Mirrors RemoveTrackPoints for route points: one RoutePointVM or an enumerable,
        /// confirmation first, null or 1 cancels.
        /// </summary>
        private void RemoveRoutePoints(object arg)
        {
            RoutePointVM rtePt = arg as RoutePointVM;
            if (rtePt != null)
            {
                var res = UserMessages.Question(LocalizationManager.Instance.GetString("questionRemoveRoutePoint"),
                    LocalizationManager.Instance.GetString("ok"),
                    LocalizationManager.Instance.GetString("cancel"));
                if ((res ?? 1) == 1)
                {
                    return;
                }

                model.BeginUpdate();
                RemoveRoutePoint(rtePt);
                model.EndUpdate();
                return;
            }

            var objs = arg as IEnumerable;
            if (objs == null)
            {
                return;
            }

		    var dres = UserMessages.Question(LocalizationManager.Instance.GetString("questionRemoveRoutePoints"),
				LocalizationManager.Instance.GetString("ok"),
                LocalizationManager.Instance.GetString("cancel"));
            if ((dres ?? 1) == 1)
            {
                return;
            }

            model.BeginUpdate();
            foreach (var point in objs.OfType<RoutePointVM>().ToList())
            {
                RemoveRoutePoint(point);
            }
            model.EndUpdate();
        }
        
        /// <summary>
        /// Only the point is removed; a route that becomes empty stays in the model.
        /// </summary>
        private void RemoveRoutePoint(RoutePointVM rtePt)
		{
			RouteVM route = (RouteVM) rtePt.Parent;
			route.Points.Remove(rtePt);
		}

        /// <summary>
        /// Runs only when the argument is a TrackVM and the dialog returns true. The dialog
        /// supplies the maximum distance and whether to keep elevation extremes.
        /// </summary>
        private void SimplifyTrack(object arg)
        {
            TrackVM trk = arg as TrackVM;
            if (trk != null)
            {
                SimplifyTrackWindow dialog = new SimplifyTrackWindow();
                
                var res = dialog.ShowDialog();
                if (res.HasValue && res.Value)
                {
                    SimlifyTrack(trk, dialog.MaxDistance, dialog.KeepElevationLocalExtremes);
                }
            }
        }

        /// <summary>
        /// prevLocal is the anchor (the last kept point) and prevInner is the candidate just before
        /// pt. The candidate is deleted while pt's DistanceJoined minus the anchor's is below the
        /// limit, unless extremes are kept and the candidate is one. Example with values 0, 4, 8,
        /// 12 and a limit of 10: at 8, 8-0&lt;10, so 4 is removed; at 12, 12-0≥10, so 8 becomes the
        /// anchor. The result is 0, 8, 12. The first and last points of a segment are never
        /// removed.
        /// </summary>
        private void SimlifyTrack(TrackVM track, Distance distance, bool keepElevationExtremes)
        {
            track.BeginUpdate();
            foreach (var seg in track.Segments)
            {
                TrackPointVM prevLocal = null;
                TrackPointVM prevInner = null;
                TrackPointVM pt = null;
                for (int i = 0; i < seg.Points.Count; i++)
                {
                    pt = seg.Points[i];
                    if (prevLocal == null)
                    {
                        prevLocal = pt;
                    }
                    else if (!ReferenceEquals(prevInner, prevLocal))
                    {
                        var dist = pt.DistanceJoined;
                        if (dist.GetDoubleValue() - prevLocal.DistanceJoined.GetDoubleValue() < (double)distance)
                        {
                            if (!keepElevationExtremes || prevInner.ElevationLocalExtreme == ElevationExtreme.None)
                            {
                                seg.Points.RemoveAt(i - 1);
                                // Stepping i back keeps it on pt, which has shifted down one index
                                // after RemoveAt; the loop increment then moves to the next point.
                                i--;
                                prevInner = pt;
                                continue;
                            }
                        }
                        prevLocal = prevInner;
                    }
                    prevInner = pt;
                }
            }
            track.EndUpdate();
        }

        /// <summary>
        /// The exact GetType comparison means null, any other type, or a subclass of GpsCoordinates
        /// all start from a new default GpsCoordinates.
        /// </summary>
        private void CreateWaypoint(object arg)
        {
	        if( arg == null || arg.GetType() != typeof(GpsCoordinates))
	        {
				CreateWaypoint( new GpsCoordinates());	
				return;
	        }
			CreateWaypoint( (GpsCoordinates) arg);
        }

	    /// <summary>
	    /// The waypoint is added to the model only when the dialog returns true. The proposed name
	    /// comes from GetNewWaypointName.
	    /// </summary>
	    public void CreateWaypoint(GpsCoordinates coordinates)
	    {
	        CreateWaypointWindow dialog = new CreateWaypointWindow(GetNewWaypointName(), coordinates);
            var res = dialog.ShowDialog();
            if (res.HasValue && res.Value)
            {
                model.Waypoints.Add(dialog.NewWaypoint);
            }
	    }

        /// <summary>
        /// Returns the first name from "Wpt0" to "Wpt999" that no waypoint uses, compared
        /// case-insensitively. For example, with "Wpt0" and "wpt1" present it returns "Wpt2". If
        /// all 1000 names are taken, it returns plain "Wpt" without checking it.
        /// </summary>
        private string GetNewWaypointName()
        {
            for (int i = 0; i < 1000; i++)
            {
                string wpName = "Wpt" + i.ToString();
                if (!model.Waypoints.Any( w => string.Equals( w.Source.Name, wpName, StringComparison.InvariantCultureIgnoreCase )))
                {
                    return wpName;
                }
            }
            return "Wpt";
        }

        /// <summary>
        /// Same scheme for routes: the first unused name from "Route0" to "Route999", else "Route".
        /// </summary>
        private string GetNewRouteName()
        {
            for (int i = 0; i < 1000; i++)
            {
                string routeName = "Route" + i.ToString();
                if (!model.Routes.Any(r => string.Equals(r.Source.Name, routeName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return routeName;
                }
            }
            return "Route";
        }

        /// <summary>
        /// The dialog receives the model's waypoint collection along with the proposed name. The
        /// route is added only on a true result.
        /// </summary>
        private void CreateRoute(object arg)
        {
            CreateRouteWindow dialog = new CreateRouteWindow(GetNewRouteName(), model.Waypoints);
            var res = dialog.ShowDialog();
            if (res.HasValue && res.Value)
            {
                model.Routes.Add(dialog.NewRoute);
            }
        }
        
        /// <summary>
        /// The argument is ignored. Sorted copies are materialised with ToList before clearing,
        /// because OrderBy is lazy and would otherwise read collections that are already empty.
        /// Names are ordered with the default string comparer.
        /// </summary>
        private void SortObjects(object arg)
        {
            var wpts = model.Waypoints.OrderBy(w => w.Source.Name).ToList();
            var routes = model.Routes.OrderBy(w => w.Source.Name).ToList();
            var tracks = model.Tracks.OrderBy(w => w.Source.Name).ToList();
            model.Waypoints.Clear();
            model.Routes.Clear();
            model.Tracks.Clear();
            model.Waypoints.AddRange(wpts);
            model.Routes.AddRange( routes );
            model.Tracks.AddRange( tracks );
        }

		private void MakeVisible(object arg)
		{
			SetVisibility(arg, true);
		}

		private void MakeInvisible( object arg)
		{
			SetVisibility( arg, false);
		}

		/// <summary>
		/// An enumerable argument is cast item by item to IHideable, so a non-hideable item throws.
		/// A single IHideable is set directly, and any other argument does nothing.
		/// </summary>
		private void SetVisibility( object arg, bool visibility)
		{
			var objs = arg as IEnumerable;
			if (objs != null)
			{
				foreach (var item in objs.Cast<IHideable>())
				{
					item.IsVisible = visibility;
				}
			}
			else if( arg is IHideable)
			{
				((IHideable)arg).IsVisible = visibility;
			}
		}

		/// <summary>
		/// A null argument flips every object from GetAllObjects. A single IHideable flips only
		/// itself, and any other argument, including a collection, does nothing.
		/// </summary>
		private void InvertVisibility(object arg)
		{
			if (arg == null)
			{
				foreach (var item in model.GetAllObjects().Cast<IHideable>())
				{
					item.IsVisible = !item.IsVisible;
				}
			}
			else if( arg is IHideable)
			{
				var hideable = (IHideable) arg;
				hideable.IsVisible = !hideable.IsVisible;
			}
		}

		/// <summary>
		/// A null argument flips the selection of every object. Each one is cast to IHideable and
		/// then to ISelectable, so it must implement both.
		/// </summary>
		private void InvertSelection(object arg)
		{
			if (arg == null)
			{
				foreach (ISelectable item in model.GetAllObjects().Cast<IHideable>())
				{
					item.IsSelected = !item.IsSelected;
				}
			}
			else if (arg is ISelectable)
			{
				var selectable = (ISelectable)arg;
				selectable.IsSelected = !selectable.IsSelected;
			}
		}

		/// <summary>
		/// Swaps element i with element Count-1-i for i below ceil(Count/2). With 5 points, i runs
		/// 0, 1, 2, and index 2 is swapped with itself. With 4 points, i runs 0, 1.
		/// </summary>
		private void InverseRoute(object arg)
		{
			var route = (RouteVM) arg;
			route.BeginUpdate();
			for (int i = 0; i < Math.Ceiling( (double) route.Points.Count/2 ); i++)
			{
				var rtePt = route.Points[i];
				route.Points[i] = route.Points[route.Points.Count - 1 - i];
				route.Points[route.Points.Count - 1 - i] = rtePt;
			}
			route.EndUpdate();
		}

		/// <summary>
		/// First reverses the order of the segments, then the points inside each segment, so the
		/// whole track runs backward. Point timestamps are left unchanged.
		/// </summary>
		private void InverseTrack(object arg)
		{
			var track = (TrackVM)arg;
			track.BeginUpdate();
			for (int i = 0; i < Math.Ceiling((double)track.Segments.Count / 2); i++)
			{
				var trkSeg = track.Segments[i];
				track.Segments[i] = track.Segments[track.Segments.Count - 1 - i];
				track.Segments[track.Segments.Count - 1 - i] = trkSeg;
			}

			for (int i = 0; i < track.Segments.Count; i++)
			{
				InverseTrackSegment(track.Segments[i]);
			}
			track.EndUpdate();
		}

		/// <summary>
		/// Uses the same half-length swap as InverseRoute, but on a segment's points, with no
		/// update bracket of its own; InverseTrack's bracket covers it.
		/// </summary>
		private void InverseTrackSegment(TrackSegmentVM segment)
		{
			for (int i = 0; i < Math.Ceiling((double)segment.Points.Count / 2); i++)
			{
				var trkPt = segment.Points[i];
				segment.Points[i] = segment.Points[segment.Points.Count - 1 - i];
				segment.Points[segment.Points.Count - 1 - i] = trkPt;
			}
		}

		/// <summary>
		/// Clears the time on every point returned by GetAllPoints, inside one track update.
		/// </summary>
		private void RemoveTrackTimestamp(object arg)
		{
			var track = (TrackVM)arg;
			track.BeginUpdate();
			track.GetAllPoints().ForEach(p => p.Source.Time = null);
			track.EndUpdate();
		}

		/// <summary>
		/// Clears the elevation on every point in the same way.
		/// </summary>
		private void RemoveTrackElevation(object arg)
		{
			var track = (TrackVM)arg;
			track.BeginUpdate();
			track.GetAllPoints().ForEach(p => p.Source.Elevation = null);
			track.EndUpdate();
		}

		/// <summary>
		/// The points are collected before clearing the segments, since GetAllPoints reads through
		/// them. All the points are then placed, in their original order, into one new segment, so
		/// segment breaks are lost.
		/// </summary>
		private void FlattenTrack(object arg)
		{
			var track = (TrackVM)arg;
			track.BeginUpdate();

			var points = track.GetAllPoints().ToList();
			track.Segments.Clear();

			TrackSegmentVM segment = new TrackSegmentVM( new TrackSegmentDefault());
			segment.BeginUpdate();
			foreach (var point in points)
			{
				segment.Points.Add(point);
			}
			segment.EndUpdate();
			track.Segments.Add( segment );

			track.EndUpdate();
		}

		/// <summary>
		/// Show is non-modal and returns at once; any edits happen in the open window.
		/// </summary>
		private void EditTrackPoint( object arg)
		{
			TrackPointVM trkPt = (TrackPointVM) arg;
			var dialog = new TrackPointWindow(trkPt);
			dialog.Show();
		}

		private void EditRoutePoint(object arg)
		{
			RoutePointVM rtePt = (RoutePointVM)arg;
			var dialog = new RoutePointWindow(rtePt);
			dialog.Show();
		}

		/// <summary>
		/// The geocache commands use `as` and then dereference the result, so an argument that is
		/// not a WaypointVM throws a NullReferenceException. Creating attaches an empty default
		/// geocache record; removing sets it to null.
		/// </summary>
		private void CreateCommands()
		{
			createGeocacheInfo = new GenericCommand(
				o => (o as WaypointVM).Source.Geocache = new GeocacheInfoDefault() );

			removeGeocacheInfo = new GenericCommand(
				o => (o as WaypointVM).Source.Geocache = null );

			this.viewGeocacheCommand = new GenericCommand(ViewGeocache);

			this.openGeocacheCommand = new GenericCommand(OpenGeocache);

			this.RemoveTrackPointsCommand = new GenericCommand(RemoveTrackPoints);

			this.RemoveRoutePointsCommand = new GenericCommand(RemoveRoutePoints);

			this.SimplifyTrackCommand = new GenericCommand(SimplifyTrack);

			this.CreateWaypointCommand = new GenericCommand(CreateWaypoint);

			this.CreateRouteCommand = new GenericCommand(CreateRoute);

			this.SortObjectsCommand = new GenericCommand(SortObjects);

			this.MakeVisibleCommand = new GenericCommand(MakeVisible);

			this.MakeInvisibleCommand = new GenericCommand(MakeInvisible);

			this.InvertVisibilityCommand = new GenericCommand(InvertVisibility);

			this.InvertSelectionCommand = new GenericCommand(InvertSelection);

			this.ReverseRouteCommand = new GenericCommand(InverseRoute);

			this.ReverseTrackCommand = new GenericCommand(InverseTrack);

			this.RemoveTrackTimestampCommand = new GenericCommand(RemoveTrackTimestamp);

			this.RemoveTrackElevationCommand = new GenericCommand(RemoveTrackElevation);

			this.FlattenTrackCommand = new GenericCommand(FlattenTrack);

			this.EditTrackPointCommand = new GenericCommand(EditTrackPoint);

			this.EditRoutePointCommand = new GenericCommand(EditRoutePoint);
		}
	}
}
