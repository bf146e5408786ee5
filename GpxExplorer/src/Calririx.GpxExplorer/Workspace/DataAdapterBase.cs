/*
 * Keeps a set of the model and search objects that belong on a map area, and reports each one
 * entering, leaving or changing to a subclass through AddObject, RemoveObject and UpdateObject.
 * Attach creates fresh layer adapters and binds them to the area. It then reads the current
 * waypoints, routes, tracks, photos and search requests, and only then subscribes to the model
 * watcher and the search service collections. Detach unsubscribes and can also unbind the layers.
 * Every handler goes through AddPrivate, RemovePrivate and UpdatePrivate, so the set always
 * mirrors what the subclass has been told. An instance can be attached only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calririx.GpxExplorer.ViewModel;
using Calririx.Maps;
using Calririx.MVVM;
using System.Windows;
using Calririx.CoordinateSystem2D.Layers;

namespace Calririx.GpxExplorer.Workspace
{
	/// <summary>
	/// Subclasses implement the four abstract callbacks and may use the protected adapter
	/// properties, which are only set once Attach has run.
	/// </summary>
	public abstract class DataAdapterBase
	{
		/// <summary>
		/// Holds the objects currently reported to the subclass. Membership guards every add,
		/// remove and update. Handlers loop over a ToList copy because RemovePrivate changes the
		/// set inside those loops.
		/// </summary>
		private HashSet<Object> visibleObjects = new HashSet<Object>();
		private DataModel model;
		private SearchService searchService;
		protected DataView view;
		private AreaManager area;
		/// <summary>
		/// Set by the first Attach and never reset, so calling Attach again after Detach still
		/// throws.
		/// </summary>
		private Boolean used;
		
		public DataAdapterBase(DataModel model, SearchService searchService, DataView view)
		{
			this.model = model;
			this.searchService = searchService;
			this.view = view;
		}
		
		/// <summary>
		/// Called last in Attach, after the initial read. RemoveHandlers must list exactly the same
		/// subscriptions, or a detached adapter would keep reacting to events.
		/// </summary>
		private void AddHandlers(DataChangeWatcher dataChangeWatcher, SearchService searchService)
		{
			dataChangeWatcher.IsSelectedChanged += dataChangeWatcher_IsSelectedChanged;
			dataChangeWatcher.IsVisibleChanged += dataChangeWatcher_IsVisibleChanged;
			dataChangeWatcher.ObjectAdded += dataChangeWatcher_ObjectAdded;
			dataChangeWatcher.ObjectRemoved += dataChangeWatcher_ObjectRemoved;
			dataChangeWatcher.RouteDataChanged += dataChangeWatcher_RouteDataChanged;
			dataChangeWatcher.TrackDataChanged += dataChangeWatcher_TrackDataChanged;
			dataChangeWatcher.WaypointDataChanged += dataChangeWatcher_WaypointDataChanged;
			dataChangeWatcher.PhotosReseted += dataChangeWatcher_PhotosReseted;
			dataChangeWatcher.RoutesReseted += dataChangeWatcher_RoutesReseted;
			dataChangeWatcher.TracksReseted += dataChangeWatcher_TracksReseted;
			dataChangeWatcher.WaypointsReseted += dataChangeWatcher_WaypointsReseted;
			searchService.Results.ItemsAdded += Results_ItemsAdded;
			searchService.Results.ItemsRemoved += Results_ItemsRemoved;
			searchService.SearchedItems.ItemsAdded += SearchedItems_ItemsAdded;
			searchService.SearchedItems.ItemsRemoved += SearchedItems_ItemsRemoved;
		}

		private void RemoveHandlers(DataChangeWatcher dataChangeWatcher, SearchService searchService)
		{
			dataChangeWatcher.IsSelectedChanged -= dataChangeWatcher_IsSelectedChanged;
			dataChangeWatcher.IsVisibleChanged -= dataChangeWatcher_IsVisibleChanged;
			dataChangeWatcher.ObjectAdded -= dataChangeWatcher_ObjectAdded;
			dataChangeWatcher.ObjectRemoved -= dataChangeWatcher_ObjectRemoved;
			dataChangeWatcher.RouteDataChanged -= dataChangeWatcher_RouteDataChanged;
			dataChangeWatcher.TrackDataChanged -= dataChangeWatcher_TrackDataChanged;
			dataChangeWatcher.WaypointDataChanged -= dataChangeWatcher_WaypointDataChanged;
			dataChangeWatcher.PhotosReseted -= dataChangeWatcher_PhotosReseted;
			dataChangeWatcher.RoutesReseted -= dataChangeWatcher_RoutesReseted;
			dataChangeWatcher.TracksReseted -= dataChangeWatcher_TracksReseted;
			dataChangeWatcher.WaypointsReseted -= dataChangeWatcher_WaypointsReseted;
			searchService.Results.ItemsAdded -= Results_ItemsAdded;
			searchService.Results.ItemsRemoved -= Results_ItemsRemoved;
			searchService.SearchedItems.ItemsAdded -= SearchedItems_ItemsAdded;
			searchService.SearchedItems.ItemsRemoved -= SearchedItems_ItemsRemoved;
		}

		/// <summary>
		/// Unsubscribes from each request's Changed event before removing it, matching
		/// SearchedItems_ItemsAdded, so a removed request no longer causes updates.
		/// </summary>
		private void SearchedItems_ItemsRemoved(object sender, ItemsEventArgs<SearchRequest> e)
		{
			foreach (var item in e.Items)
			{
				item.Changed -= item_Changed;
				RemovePrivate(item);
			}
		}

		private void SearchedItems_ItemsAdded(object sender, ItemsEventArgs<SearchRequest> e)
		{
			foreach (var item in e.Items)
			{
				item.Changed += item_Changed;
				AddPrivate(item);
			}
		}

		/// <summary>
		/// The sender is the changed request; UpdatePrivate ignores it unless it is currently in
		/// the set.
		/// </summary>
		private void item_Changed(object sender, EventArgs e)
		{
			UpdatePrivate(sender);
		}

		private void Results_ItemsRemoved(object sender, ItemsEventArgs<SearchResult> e)
		{
			foreach (var item in e.Items)
			{
				RemovePrivate(item);
			}
		}

		/// <summary>
		/// A result is offered only if the object it was found in is not hideable or is visible.
		/// AddPrivate then also rejects it when its searched item is hidden.
		/// </summary>
		private void Results_ItemsAdded(object sender, ItemsEventArgs<SearchResult> e)
		{
			foreach (var item in e.Items)
			{
				if (item.FoundIn as IHideable == null) AddPrivate(item);
				else if ((item.FoundIn as IHideable).IsVisible) AddPrivate(item);
			}
		}

		/// <summary>
		/// Removes every shown WaypointVM and re-reads the visible waypoints from the model. Search
		/// results tied to waypoints are not touched here.
		/// </summary>
		private void dataChangeWatcher_WaypointsReseted(object sender, EventArgs e)
		{
			foreach (var obj in visibleObjects.ToList())
			{
				if (obj is WaypointVM) RemovePrivate(obj);
			}
			ReadAllWaypoints();
		}

		/// <summary>
		/// Track points and results found in tracks depend on tracks, so they are dropped with
		/// them. ReadAllTracks then re-adds the visible tracks together with their selected points
		/// and results.
		/// </summary>
		private void dataChangeWatcher_TracksReseted(object sender, EventArgs e)
		{
			foreach (var obj in visibleObjects.ToList())
			{
				if (obj is TrackVM || obj is TrackPointVM) RemovePrivate(obj);
				if (obj is SearchResult && (obj as SearchResult).FoundIn is TrackVM) RemovePrivate(obj);
			}
			ReadAllTracks();
		}

		private void dataChangeWatcher_RoutesReseted(object sender, EventArgs e)
		{
			foreach (var obj in visibleObjects.ToList())
			{
				if (obj is RouteVM || obj is RoutePointVM) RemovePrivate(obj);
				if (obj is SearchResult &&  (obj as SearchResult).FoundIn is RouteVM) RemovePrivate(obj);
			}
			ReadAllRoutes();
		}

		/// <summary>
		/// Photos are shown as LocatedPhoto entries, one per location, so those entries are what
		/// gets cleared and re-read.
		/// </summary>
		private void dataChangeWatcher_PhotosReseted(object sender, EventArgs e)
		{
			foreach (var obj in visibleObjects.ToList())
			{
				if (obj is LocatedPhoto) RemovePrivate(obj);
			}
			ReadAllPhotos();
		}

		private void dataChangeWatcher_WaypointDataChanged(object sender, WatcherEventArgs<WaypointVM> e)
		{
			UpdatePrivate(e.Object);
		}

		/// <summary>
		/// The track object is updated in place, but its points are removed and re-read because the
		/// set of selected points may have changed. Track points are matched through Parent.Parent,
		/// while route points use Parent directly.
		/// </summary>
		private void dataChangeWatcher_TrackDataChanged(object sender, WatcherEventArgs<TrackVM> e)
		{
			UpdatePrivate(e.Object);
			foreach(var item in visibleObjects.ToList())
				if (item is TrackPointVM && ReferenceEquals((item as TrackPointVM).Parent.Parent, e.Object)) RemovePrivate(item);
			ReadAllTrackPoints(e.Object);
		}

		private void dataChangeWatcher_RouteDataChanged(object sender, WatcherEventArgs<RouteVM> e)
		{
			UpdatePrivate(e.Object);
			foreach (var item in visibleObjects.ToList())
				if (item is RoutePointVM && ReferenceEquals((item as RoutePointVM).Parent, e.Object)) RemovePrivate(item);
			ReadAllRoutePoints(e.Object);
		}

		/// <summary>
		/// Removing a route or track also removes its points and results. A Photo appears only
		/// through its locations, so each location is removed. Anything else is removed directly,
		/// and nothing happens if it was never shown.
		/// </summary>
		private void dataChangeWatcher_ObjectRemoved(object sender, WatcherEventArgs<object> e)
		{
			if (e.Object is RouteVM)
			{
				RemoveRoute(e.Object as RouteVM);
			}
			else if (e.Object is TrackVM)
			{
				RemoveTrack(e.Object as TrackVM);
			}
			else if (e.Object is Photo)
			{
				foreach (var photo in (e.Object as Photo).Locations)
					RemovePrivate(photo);
			}
			else RemovePrivate(e.Object);
		}

		/// <summary>
		/// A route or track brings its selected points and its results, then the object itself goes
		/// through AddPrivate. Point and segment objects return early: points appear only through
		/// selection handling, and a segment has no item type.
		/// </summary>
		private void dataChangeWatcher_ObjectAdded(object sender, WatcherEventArgs<object> e)
		{
			if (e.Object is RouteVM)
			{
				ReadAllRoutePoints(e.Object as RouteVM);
				ReadAllRouteResults(e.Object as RouteVM);
			}
			if (e.Object is TrackVM)
			{
				ReadAllTrackPoints(e.Object as TrackVM);
				ReadAllTrackResults(e.Object as TrackVM);
			}
			if (e.Object is RoutePointVM) return;
			if (e.Object is TrackPointVM) return;
			if (e.Object is TrackSegmentVM) return;
			AddPrivate(e.Object);
		}

		/// <summary>
		/// When something becomes visible, its children are read first; ReadAllTrackPoints and
		/// ReadAllTrackResults check IsVisible themselves. A waypoint becoming visible calls
		/// ReadAllTracks so that track results searched for that waypoint, skipped while it was
		/// hidden, are now added.
		/// </summary>
		private void dataChangeWatcher_IsVisibleChanged(object sender, WatcherEventArgs<IHideable> e)
		{
			if (e.Object.IsVisible)
			{
				if (e.Object is RouteVM)
				{
					ReadAllRoutePoints(e.Object as RouteVM);
					ReadAllRouteResults(e.Object as RouteVM);
				}
				else if (e.Object is TrackVM)
				{
					ReadAllTrackPoints(e.Object as TrackVM);
					ReadAllTrackResults(e.Object as TrackVM);
				}
				else if (e.Object is WaypointVM)
				{
					ReadAllTracks();
				}
				AddPrivate(e.Object);
			}
			else
			{
				if (e.Object is RouteVM)
				{
					RemoveRoute(e.Object as RouteVM);
				}
				else if (e.Object is TrackVM)
				{
					RemoveTrack(e.Object as TrackVM);
				}
				else if (e.Object as WaypointVM != null)
				{
					RemoveSearchResults(e.Object);
					RemovePrivate(e.Object);
				}
				else RemovePrivate(e.Object);
			}
		}

		/// <summary>
		/// Compares SearchedItem with ==, which on object operands is a reference comparison.
		/// </summary>
		private void RemoveSearchResults(Object searchedItem)
		{
			foreach (var o in visibleObjects.ToList())
			{
				if (o is SearchResult && (o as SearchResult).SearchedItem == searchedItem) RemovePrivate(o);
			}
		}

		/// <summary>
		/// A track or route point is on the map only while it is selected and its parent is
		/// visible. SetSelectedState is called for every selectable object, including ones whose
		/// item type is Unknown.
		/// </summary>
		private void dataChangeWatcher_IsSelectedChanged(object sender, WatcherEventArgs<ISelectable> e)
		{
			if (e.Object is TrackPointVM)
			{
				var tpvm = e.Object as TrackPointVM;
				if (tpvm.IsSelected && (tpvm.Parent.Parent as TrackVM).IsVisible) AddPrivate(e.Object);
				else RemovePrivate(e.Object);
			}
			else if (e.Object is RoutePointVM)
			{
				var rpvm = e.Object as RoutePointVM;
				if (rpvm.IsSelected && (rpvm.Parent as RouteVM).IsVisible) AddPrivate(e.Object);
				else RemovePrivate(e.Object);
			}
			SetSelectedState(e.Object, GetItemType(e.Object));
		}

		/// <summary>
		/// Does nothing for a hidden track. Unselected points are never added.
		/// </summary>
		private void ReadAllTrackPoints(TrackVM track)
		{
			if (!track.IsVisible) return;
			foreach(var point in track.GetAllPoints())
			{
				if (point.IsSelected)
				{
					AddPrivate(point);
				}
			}
		}

		private void ReadAllRoutePoints(RouteVM route)
		{
			if (!route.IsVisible) return;
			foreach (var point in route.Points)
			{
				if (point.IsSelected)
				{
					AddPrivate(point);
				}
			}
		}

		private void ReadAllRouteResults(RouteVM route)
		{
			if (!route.IsVisible) return;
			foreach (var result in searchService.Results.Where(r => r.FoundIn == route))
				AddPrivate(result);
		}

		/// <summary>
		/// For a visible track, adds each result found in it unless its searched item is a
		/// WaypointVM that is currently hidden.
		/// </summary>
		private void ReadAllTrackResults(TrackVM track)
		{
			if (!track.IsVisible) return;
			foreach (var result in searchService.Results.Where(r => r.FoundIn == track))
				if (!(result.SearchedItem as WaypointVM != null) || (result.SearchedItem as WaypointVM).IsVisible) 
					AddPrivate(result);
		}

		/// <summary>
		/// Removes the track's points and results first, then the track itself.
		/// </summary>
		private void RemoveTrack(TrackVM obj)
		{
			foreach (var item in visibleObjects.ToList())
			{
				if (item is TrackPointVM && (item as TrackPointVM).Parent.Parent == obj) RemovePrivate(item);
				if (item is SearchResult && (item as SearchResult).FoundIn == obj) RemovePrivate(item);
			}
			RemovePrivate(obj);
		}

		private void RemoveRoute(RouteVM obj)
		{
			foreach (var item in visibleObjects.ToList())
			{
				if (item is RoutePointVM && (item as RoutePointVM).Parent == obj) RemovePrivate(item);
				if (item is SearchResult && (item as SearchResult).FoundIn == obj) RemovePrivate(item);
			}
			RemovePrivate(obj);
		}

		private void ReadAllWaypoints()
		{
			foreach (var waypoint in model.Waypoints)
			{
				if (waypoint.IsVisible)
				{
					AddPrivate(waypoint);
				}
			}
		}

		/// <summary>
		/// Has no visibility filter of its own; it relies on AddPrivate's IHideable check for each
		/// location.
		/// </summary>
		private void ReadAllPhotos()
		{
			foreach (var photo in model.Photos.Collection.SelectMany(p => p.Locations))
			{
				AddPrivate(photo);
			}
		}

		private void ReadAllRoutes()
		{
			foreach (var route in model.Routes)
			{
				if (route.IsVisible)
				{
					AddPrivate(route);
					ReadAllRoutePoints(route);
					ReadAllRouteResults(route);
				}
			}
		}

		private void ReadAllTracks()
		{
			foreach (var track in model.Tracks)
			{
				if (track.IsVisible)
				{
					AddPrivate(track);
					ReadAllTrackPoints(track);
					ReadAllTrackResults(track);
				}
			}
		}

		private void ReadAllRequests()
		{
			foreach (var r in searchService.SearchedItems) AddPrivate(r);
		}

		/// <summary>
		/// Rejects hidden hideables and results whose searched item is hidden. Only objects that
		/// are not yet in the set and have a known item type are stored and reported. Example: a
		/// SearchPositionResult for a SearchDateTimeRequest maps to Unknown, so it is never stored,
		/// and later removes or updates skip it.
		/// </summary>
		private void AddPrivate(Object obj)
		{
			if (obj is IHideable && !(obj as IHideable).IsVisible) return;
			if (obj is SearchResult)
			{
				var r = obj as SearchResult;
				if (r.SearchedItem is IHideable && !((IHideable)(r.SearchedItem)).IsVisible)
					return;
			}
			if (!visibleObjects.Contains(obj))
			{
				var type = GetItemType(obj);
				if (type == DataAdapterItemType.Unknown) return;
				visibleObjects.Add(obj);
				AddObject(obj, type);
			}
		}

		/// <summary>
		/// Takes the object out of the set before calling RemoveObject, so the subclass sees it
		/// already gone. An entry whose type is now Unknown is dropped from the set without a
		/// callback.
		/// </summary>
		private void RemovePrivate(Object obj)
		{
			if (visibleObjects.Contains(obj))
			{
				var type = GetItemType(obj);
				visibleObjects.Remove(obj);
				if (type == DataAdapterItemType.Unknown) return;
				RemoveObject(obj, type);
			}
		}

		private void UpdatePrivate(Object obj)
		{
			if (visibleObjects.Contains(obj))
			{
				var type = GetItemType(obj);
				if (type == DataAdapterItemType.Unknown) return;
				UpdateObject(obj, type);
			}
		}

		/// <summary>
		/// Updates every shown object whose runtime type is assignable to t; for example,
		/// typeof(SearchResult) would update every result kind. These Invalidate overloads loop
		/// over the live set, not a copy, so UpdateObject must not lead back into adding or
		/// removing.
		/// </summary>
		protected void Invalidate(Type t)
		{
			foreach (var obj in visibleObjects)
			{
				if (t.IsAssignableFrom(obj.GetType())) UpdateObject(obj, GetItemType(obj));
			}
		}

		protected void Invalidate(DataAdapterItemType type)
		{
			foreach (var obj in visibleObjects)
			{
				var t = GetItemType(obj);
				if (t == type) UpdateObject(obj, type);
			}
		}

		protected void Invalidate()
		{
			foreach (var obj in visibleObjects)
			{
				UpdateObject(obj, GetItemType(obj));
			}
		}

		protected abstract void AddObject(Object obj, DataAdapterItemType type);

		protected abstract void RemoveObject(Object obj, DataAdapterItemType type);

		protected abstract void UpdateObject(Object obj, DataAdapterItemType type);

		protected abstract void SetSelectedState(ISelectable obj, DataAdapterItemType type);

		/// <summary>
		/// Requests and results are checked first. A result's type depends on what was searched: a
		/// SearchPositionResult for a LocatedPhoto gives SearchPhotoResult, and one for any
		/// unlisted item gives Unknown.
		/// </summary>
		protected DataAdapterItemType GetItemType(Object obj)
		{
			var t = obj.GetType();
			if (obj is SearchPositionRequest)
				return DataAdapterItemType.SearchPositionRequest;
			else if (obj is SearchDateTimeRequest)
				return DataAdapterItemType.SearchTimeRequest;
			else if (obj is SearchPositionResult)
			{
				var cr = obj as SearchPositionResult;
				if (cr.SearchedItem is SearchPositionRequest)
					return DataAdapterItemType.SearchPositionResult;
				else if (cr.SearchedItem is WaypointVM)
					return DataAdapterItemType.SearchWaypointResult;
				else if (cr.SearchedItem is LocatedPhoto)
					return DataAdapterItemType.SearchPhotoResult;
				else return DataAdapterItemType.Unknown;
			}
			else if (obj is SearchDateTimeResult)
			{
				var sdtr = obj as SearchDateTimeResult ;
				if (sdtr.SearchedItem is SearchDateTimeRequest)
					return DataAdapterItemType.SearchTimeResult;
				else return DataAdapterItemType.Unknown;
			}
			else if (obj is LocatedPhoto) return DataAdapterItemType.LocatedPhoto;
			else if (obj is WaypointVM) return DataAdapterItemType.Waypoint;
			else if (obj is RouteVM) return DataAdapterItemType.Route;
			else if (obj is TrackVM) return DataAdapterItemType.Track;
			else if (obj is RoutePointVM) return DataAdapterItemType.RoutePoint;
			else if (obj is TrackPointVM) return DataAdapterItemType.TrackPoint;
			else return DataAdapterItemType.Unknown;
		}

		/// <summary>
		/// ClearArea first unbinds whatever the area's layers held, InitializeArea binds fresh
		/// adapters, ReadData fills them, and handlers are attached last. The area must not be null
		/// because ClearArea dereferences it right away.
		/// </summary>
		public void Attach(AreaManager area)
		{
			if (used) throw new InvalidOperationException("Objekt nemůže být znovu použit. Je třeba vytvořit novou instanci.");
			used = true;
			this.area = area;
			ClearArea();
			InitializeArea();
			ReadData();
			AddHandlers(model.Watcher, searchService);
		}

		private void ReadData()
		{
			ReadAllWaypoints();
			ReadAllRoutes();
			ReadAllTracks();
			ReadAllPhotos();
			ReadAllRequests();
		}

		/// <summary>
		/// Because area is cleared at the end, a second Detach, or a Detach before Attach, throws.
		/// With clear set to false, the layers keep showing this adapter's data after detaching.
		/// </summary>
		public void Detach(bool clear)
		{
			if (area == null) throw new InvalidOperationException("Před voláním Detach musí být zavolána Attach. Metoda Detach může být volána pouze jednou.");
			if (clear) ClearArea();
			RemoveHandlers(model.Watcher, searchService);
			area = null;
		}

		/// <summary>
		/// Sets the photo collection and all six data adapter slots on the area's layers to null.
		/// </summary>
		private void ClearArea()
		{
			area.PhotosLayer.Photos = null;
			area.PointsLayer.DataAdapter = null;
			area.RoutePointsLayer.DataAdapter = null;
			area.RoutesLayer.DataAdapter = null;
			area.SearchResultsLayer.DataAdapter = null;
			area.TrackPointsLayer.DataAdapter = null;
			area.TracksLayer.DataAdapter = null;
		}

		/// <summary>
		/// These properties are null until Attach calls InitializeArea, and Detach does not reset
		/// them.
		/// </summary>
		protected ObservableCollectionEx<PhotoRef> Photos { get; private set; }

		protected GenericPointsDataAdapter Points { get; private set; }

		protected GenericPointsDataAdapter RoutePoints { get; private set; }

		protected GenericPointsDataAdapter TrackPoints { get; private set; }

		protected GenericPointsDataAdapter SearchResults { get; private set; }

		protected GenericGraphDataAdapter Tracks { get; private set; }

		protected GenericGraphDataAdapter Routes { get; private set; }

		/// <summary>
		/// Runs before ReadData in Attach, so every property is set before the first AddObject
		/// call.
		/// </summary>
		private void InitializeArea()
		{
			Photos = new ObservableCollectionEx<PhotoRef>();
			Points = new GenericPointsDataAdapter();
			RoutePoints = new GenericPointsDataAdapter();
			TrackPoints = new GenericPointsDataAdapter();
			SearchResults = new GenericPointsDataAdapter();
			Tracks = new GenericGraphDataAdapter();
			Routes = new GenericGraphDataAdapter();
			area.PhotosLayer.Photos = Photos;
			area.PointsLayer.DataAdapter = Points;
			area.RoutePointsLayer.DataAdapter = RoutePoints;
			area.RoutesLayer.DataAdapter = Routes;
			area.SearchResultsLayer.DataAdapter = SearchResults;
			area.TrackPointsLayer.DataAdapter = TrackPoints;
			area.TracksLayer.DataAdapter = Tracks;
		}
	}
}
