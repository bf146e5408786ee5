/*
 * Keeps search results that link GPS paths (routes and tracks) to the points looked up on them:
 * waypoints, photo locations, and user-entered position or date-time requests. Each match is
 * stored in three places: on the searched item, in the shared Results list, and on the path point
 * before the match. Every removal helper must therefore clear all three. Model watcher events and
 * edits to the request list drive incremental updates, where an object's old results are removed
 * first and it is then searched again. While IsDisabled is set no search runs, and turning it off
 * rebuilds everything through the per-path loop.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;
using Calririx.GpxExplorer.UI;
using System.Collections.Generic;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.ViewModel;
using System.Collections.ObjectModel;
using Calririx.Common.Extensions;
using System.ComponentModel;
using Calririx.Common;
using Calririx.MVVM;
using System.Xml.Linq;

namespace Calririx.GpxExplorer.Workspace {
	public class SearchService : INotifyPropertyChanged {
		private DataModel model;
		private ObservableCollectionEx<SearchRequest> searchedItems = new ObservableCollectionEx<SearchRequest>();
		private ObservableCollectionEx<SearchResult> results = new ObservableCollectionEx<SearchResult>();
		private bool isDisabled;
		private SearchConfiguration configuration;
		/// <summary>
		/// Match options for waypoints and photo locations, taken from Configuration in its setter;
		/// position requests supply their own options through GetArgs.
		/// </summary>
		private FindPositionArgs photoSearchArgs;
		private FindPositionArgs waypointSearchArgs;
		private GenericCommand searchPositionCommand;
		private GenericCommand searchDateTimeCommand;
		private GenericCommand searchPlaceCommand;
		private GenericCommand showSearchListCommand;
		private GenericCommand showSearchConfigurationCommand;
		private GenericCommand removeItemCommand;
		private GenericCommand showDebugInfoCommand;

		/// <summary>
		/// The request list is subscribed first so later additions get processed. Setting
		/// Configuration stores the options and searches waypoints and photos. RemoveAll then
		/// clears everything and SearchAll rebuilds it, which covers every pairing because
		/// ProcessPath matches each path against all waypoints, requests and photos. Watcher
		/// handlers and commands are attached last.
		/// </summary>
		public SearchService(DataModel model) {
			this.model = model;
			searchedItems.ItemsAdded += new EventHandler<ItemsEventArgs<SearchRequest>>(searchedItems_ItemsAdded);
			searchedItems.ItemsRemoved += new EventHandler<ItemsEventArgs<SearchRequest>>(searchedItems_ItemsRemoved);
			this.Configuration = App.Instance.Settings.SearchConfiguration;
			RemoveAll();
			SearchAll();
			AddHandlers(model);
			CreateCommands();
		}

		private void AddHandlers(DataModel model) {
			model.Watcher.RouteDataChanged += new EventHandler<WatcherEventArgs<RouteVM>>(Watcher_RouteDataChanged);
			model.Watcher.TrackDataChanged += new EventHandler<WatcherEventArgs<TrackVM>>(Watcher_TrackDataChanged);
			model.Watcher.WaypointDataChanged += new EventHandler<WatcherEventArgs<WaypointVM>>(Watcher_WaypointDataChanged);

			model.Watcher.WaypointsReseted += new EventHandler(Watcher_WaypointsReseted);
			model.Watcher.RoutesReseted += new EventHandler(Watcher_RoutesReseted);
			model.Watcher.TracksReseted += new EventHandler(Watcher_TracksReseted);
			model.Watcher.PhotosReseted += new EventHandler(Watcher_PhotosReseted);

			model.Watcher.ObjectAdded += new EventHandler<WatcherEventArgs<object>>(Watcher_ObjectAdded);
			model.Watcher.ObjectRemoved += new EventHandler<WatcherEventArgs<object>>(Watcher_ObjectRemoved);
		}

		/// <summary>
		/// Searched items drop only their own results, while a removed route or track drops every
		/// result found in it. A removed Photo clears the results of each of its locations.
		/// </summary>
		void Watcher_ObjectRemoved(object sender, WatcherEventArgs<object> e) {
			if(e.ObjectType == typeof(WaypointVM)) {
				RemoveBySearchedItem(e.Object as WaypointVM);
			} else if(e.ObjectType == typeof(RouteVM)) {
				RemoveRoute(e.Object as RouteVM);
			} else if(e.ObjectType == typeof(TrackVM)) {
				RemoveTrack(e.Object as TrackVM);
			} else if(e.ObjectType == typeof(LocatedPhoto)) {
				RemoveBySearchedItem(e.Object as LocatedPhoto);
			} else if(e.ObjectType == typeof(Photo)) {
				foreach(var l in ((Photo)e.Object).Locations) {
					RemoveBySearchedItem(l);
				}
			}
		}

		/// <summary>
		/// A new point is matched against every path, and a new path against every point and
		/// request.
		/// </summary>
		void Watcher_ObjectAdded(object sender, WatcherEventArgs<object> e) {
			if(e.ObjectType == typeof(WaypointVM)) {
				ProcessPoint(e.Object as WaypointVM, waypointSearchArgs);
			} else if(e.ObjectType == typeof(RouteVM)) {
				ProcessPath(e.Object as RouteVM);
			} else if(e.ObjectType == typeof(TrackVM)) {
				ProcessPath(e.Object as TrackVM);
			} else if(e.ObjectType == typeof(LocatedPhoto)) {
				ProcessPoint(e.Object as LocatedPhoto, photoSearchArgs);
			}
		}

		/// <summary>
		/// Data changes are handled as remove-then-add, so matches computed from the old geometry
		/// or position do not survive.
		/// </summary>
		void Watcher_TrackDataChanged(object sender, WatcherEventArgs<TrackVM> e) {
			RemoveTrack(e.Object);
			ProcessPath(e.Object);
		}

		void Watcher_RouteDataChanged(object sender, WatcherEventArgs<RouteVM> e) {
			RemoveRoute(e.Object);
			ProcessPath(e.Object);
		}

		void Watcher_WaypointDataChanged(object sender, WatcherEventArgs<WaypointVM> e) {
			RemoveBySearchedItem(e.Object);
			ProcessPoint(e.Object, waypointSearchArgs);
		}

		/// <summary>
		/// A reset replaces a whole collection, so results of that type are purged by type before
		/// the new collection is searched.
		/// </summary>
		void Watcher_PhotosReseted(object sender, EventArgs e) {
			RemoveType(typeof(LocatedPhoto));
			SearchAllPhotos();
		}

		void Watcher_TracksReseted(object sender, EventArgs e) {
			RemoveType(typeof(TrackVM));
			SearchAllTracks();
		}

		void Watcher_RoutesReseted(object sender, EventArgs e) {
			RemoveType(typeof(RouteVM));
			SearchAllRoutes();
		}

		void Watcher_WaypointsReseted(object sender, EventArgs e) {
			RemoveType(typeof(WaypointVM));
			SearchAllWaypoints();
		}

		/// <summary>
		/// Each added request is subscribed to Changed so edits re-run its search, and it is
		/// matched at once.
		/// </summary>
		void searchedItems_ItemsAdded(object sender, ItemsEventArgs<SearchRequest> e) {
			foreach(var c in e.Items) {
				c.Changed += new EventHandler(item_Changed);
				ProcessSearchRequest(c);
			}
		}

		void searchedItems_ItemsRemoved(object sender, ItemsEventArgs<SearchRequest> e) {
			foreach(var c in e.Items) {
				// Unsubscribing with a new delegate works because delegates compare by target and
				// method.
				c.Changed -= new EventHandler(item_Changed);
				RemoveBySearchedItem(c);
			}
		}

		/// <summary>
		/// An edited request is treated as removed and added again.
		/// </summary>
		void item_Changed(object sender, EventArgs e) {
			SearchRequest request = sender as SearchRequest;
			RemoveBySearchedItem(request);
			ProcessSearchRequest(request);
		}

		#region remove points, photos and searched items
		/// <summary>
		/// Removes matching results from every route and track point and from Results. A point
		/// whose list becomes empty is set to null rather than keeping an empty list, so null stays
		/// the single "no results" state that AddResult later fills lazily.
		/// </summary>
		private void RemoveRoutesTracks(Predicate<SearchResult> predicate) {
			foreach(var route in model.Routes) {
				foreach(var point in route.Points) {
					if(point.SearchResults != null) {
						point.SearchResults.RemoveWhere(predicate);
						if(point.SearchResults.Count == 0) {
							point.SearchResults = null;
						}
					}
				}
			}
			foreach(var track in model.Tracks) {
				foreach(var point in track.GetAllPoints()) {
					if(point.SearchResults != null) {
						point.SearchResults.RemoveWhere(predicate);
						if(point.SearchResults.Count == 0) {
							point.SearchResults = null;
						}
					}
				}
			}
			results.RemoveWhere(predicate);
		}

		/// <summary>
		/// Same cleanup for the searched side: photo locations, waypoints and requests.
		/// </summary>
		private void RemovePointsPhotosItems(Predicate<SearchResult> predicate) {
			foreach(var photo in model.Photos.Collection) {
				foreach(var location in photo.Locations) {
					if(location.SearchResults != null) {
						location.SearchResults.RemoveWhere(predicate);
						if(location.SearchResults.Count == 0) {
							location.SearchResults = null;
						}
					}
				}
			}
			foreach(var p in model.Waypoints) {
				if(p.SearchResults != null) {
					p.SearchResults.RemoveWhere(predicate);
					if(p.SearchResults.Count == 0) {
						p.SearchResults = null;
					}
				}
			}
			foreach(var p in searchedItems) {
				if(p.SearchResults != null) {
					p.SearchResults.RemoveWhere(predicate);
					if(p.SearchResults.Count == 0) {
						p.SearchResults = null;
					}
				}
			}
			results.RemoveWhere(predicate);
		}

		/// <summary>
		/// An always-true predicate strips every per-item list.
		/// </summary>
		private void RemoveAll() {
			results.Clear();
			RemovePointsPhotosItems(r => true);
			RemoveRoutesTracks(r => true);
		}

		/// <summary>
		/// Searched-side types are matched on SearchedItem and path types on FoundIn;
		/// IsAssignableFrom lets SearchRequest cover its subclasses. Any other type throws.
		/// Example: RemoveType(typeof(TrackVM)) removes every result whose FoundIn is a track from
		/// photos, waypoints, requests, path points and Results.
		/// </summary>
		private void RemoveType(Type t) {
			Predicate<SearchResult> predicate;
			if(t == typeof(WaypointVM) || t == typeof(LocatedPhoto) || typeof(SearchRequest).IsAssignableFrom(t)) {
				predicate = r => t.IsAssignableFrom(r.SearchedItem.GetType());
			} else if(t == typeof(RouteVM) || t == typeof(TrackVM)) {
				predicate = r => t.IsAssignableFrom(r.FoundIn.GetType());
			} else {
				throw new Exception("Možná chyba");
			}
			RemovePointsPhotosItems(predicate);
			RemoveRoutesTracks(predicate);
			results.RemoveWhere(predicate);
		}

		/// <summary>
		/// Accepts only waypoints, photo locations and requests; anything else throws. The item's
		/// own list is dropped whole, and its other copies live only on path points and in Results,
		/// so only those are scanned, by reference.
		/// </summary>
		private void RemoveBySearchedItem(ISearchResults item) {
			if(!(item is WaypointVM) && !(item is LocatedPhoto) && !(item is SearchRequest)) {
				throw new Exception(string.Format("Do metody byl předán argument typu {0}.", item.GetType().ToString()));
			}
			item.SearchResults = null;
			RemoveRoutesTracks(r => object.ReferenceEquals(r.SearchedItem, item));
			results.RemoveWhere(r => object.ReferenceEquals(r.SearchedItem, item));
		}

		/// <summary>
		/// Mirrors RemoveBySearchedItem for a path: the track's points lose their lists outright,
		/// and copies held by searched items and Results are removed by reference to the track.
		/// </summary>
		private void RemoveTrack(TrackVM track) {
			foreach(var point in track.GetAllPoints()) {
				point.SearchResults = null;
			}
			RemovePointsPhotosItems(r => object.ReferenceEquals(r.FoundIn, track));
			results.RemoveWhere(r => object.ReferenceEquals(r.FoundIn, track));
		}

		/// <summary>
		/// Same as RemoveTrack, for a route's points.
		/// </summary>
		private void RemoveRoute(RouteVM route) {
			foreach(var point in route.Points) {
				point.SearchResults = null;
			}
			RemovePointsPhotosItems(r => object.ReferenceEquals(r.FoundIn, route));
			results.RemoveWhere(r => object.ReferenceEquals(r.FoundIn, route));
		}
		#endregion remove points, photos and searched items

		#region search items or process

		/// <summary>
		/// Routes and tracks are enough here, because every result pairs one path with one searched
		/// item and ProcessPath tries each path against all of them.
		/// </summary>
		private void SearchAll() {
			SearchAllRoutes();
			SearchAllTracks();
		}

		private void SearchAllWaypoints() {
			foreach(var point in model.Waypoints) {
				ProcessPoint(point, waypointSearchArgs);
			}
		}

		private void SearchAllRoutes() {
			foreach(var path in model.Routes) {
				ProcessPath(path);
			}
		}

		private void SearchAllTracks() {
			foreach(var path in model.Tracks) {
				ProcessPath(path);
			}
		}

		private void SearchAllPhotos() {
			foreach(var photo in model.Photos.Collection) {
				foreach(var location in photo.Locations) {
					ProcessPoint(location, photoSearchArgs);
				}
			}
		}

		private void SearchAllSearchedItems() {
			foreach(var item in searchedItems) {
				ProcessSearchRequest(item);
			}
		}

		/// <summary>
		/// FindTime returns null when no match is found. Otherwise one result is stored on the
		/// request, in Results and on the track point preceding the time.
		/// </summary>
		private void Process(SearchDateTimeRequest request, TrackVM track) {
			if(isDisabled) { return; }
			FindTimeResult result = track.FindTime(request.DateTime, request.SearchInGaps);
			if(result == null) { return; }
			var finded = new SearchDateTimeResult(result, request, track);
			AddResult(request, finded);
			results.Add(finded);
			AddResult(result.PreviousPoint as TrackPointVM, finded);
		}

		/// <summary>
		/// FindPosition can yield several matches for one point and path. Each match becomes its
		/// own result, stored on the point, in Results and on the path point before the match.
		/// </summary>
		private void Process(IPoint point, ISearchablePath path, FindPositionArgs args) {
			if(isDisabled) { return; }
			var positionResults = path.FindPosition(point, args);
			foreach(var positionResult in positionResults) {
				var finded = new SearchPositionResult(positionResult, point, path);
				AddResult(point as ISearchResults, finded);
				results.Add(finded);
				AddResult(positionResult.PreviousPoint as ISearchResults, finded);
			}
		}

		/// <summary>Přidá výsledek </summary>
		/// <param name="target">Prvek, u kterého se mají výsledky vyhledávání uložit</param>
		/// <param name="result">Výsledek</param>
		private void AddResult(ISearchResults target, SearchResult result) {
			// The list is created lazily, matching the null-when-empty rule of the removal
			// helpers.
			if(target.SearchResults == null) {
				target.SearchResults = new ObservableCollectionEx<SearchResult>();
			}
			target.SearchResults.Add(result);
		}

		/// <summary>
		/// Position requests use their own options; date-time requests are matched against tracks
		/// only. Any other subtype throws.
		/// </summary>
		private void ProcessSearchRequest(SearchRequest item) {
			if(item is SearchPositionRequest) {
				var point = item as SearchPositionRequest;
				ProcessPoint(point, point.GetArgs());
			} else if(item is SearchDateTimeRequest) {
				ProcessDateTimeSearch(item as SearchDateTimeRequest);
			} else {
				throw new InvalidOperationException("Neznámý typ");
			}
		}

		/// <summary>
		/// Tries one point against every track and route with the given options.
		/// </summary>
		private void ProcessPoint(IPoint point, FindPositionArgs args) {
			foreach(var track in model.Tracks) {
				Process(point, track, args);
			}
			foreach(var route in model.Routes) {
				Process(point, route, args);
			}
		}

		/// <summary>
		/// Date-time requests are never matched against routes.
		/// </summary>
		private void ProcessDateTimeSearch(SearchDateTimeRequest request) {
			foreach(var track in model.Tracks) {
				Process(request, track);
			}
		}

		/// <summary>
		/// Each searched-side source is matched against this one path using the options that belong
		/// to that source.
		/// </summary>
		private void ProcessPath(ISearchablePath path) {
			foreach(var point in model.Waypoints) {
				Process(point, path, waypointSearchArgs);
			}
			// Each position request uses per-request options rather than a shared setting.
			foreach(var point in from r in searchedItems.OfType<SearchPositionRequest>() select r) {
				var args = point.GetArgs();
				Process(point, path, args);
			}
			foreach(var photo in model.Photos.Collection) {
				foreach(var location in photo.Locations) {
					Process(location, path, photoSearchArgs);
				}
			}
			//pokud došlo k přidání trasy, je potřeba znovu projít všechny požadavky na vyhledání pokud jde o vyhledání podle času
			if(path is TrackVM) {
				foreach(var request in from r in searchedItems.OfType<SearchDateTimeRequest>() select r) {
					Process(request, path as TrackVM);
				}
			}
		}
		#endregion search items or process

		public ObservableCollectionEx<SearchRequest> SearchedItems {
			get { return searchedItems; }
			set {
				// Every old request is treated as removed, which clears its results and its
				// Changed handler, before the old list is unhooked.
				searchedItems_ItemsRemoved(this, new ItemsEventArgs<SearchRequest>(searchedItems));
				searchedItems.ItemsAdded -= new EventHandler<ItemsEventArgs<SearchRequest>>(searchedItems_ItemsAdded);
				searchedItems.ItemsRemoved -= new EventHandler<ItemsEventArgs<SearchRequest>>(searchedItems_ItemsRemoved);
				searchedItems = value;
				searchedItems.ItemsAdded += new EventHandler<ItemsEventArgs<SearchRequest>>(searchedItems_ItemsAdded);
				searchedItems.ItemsRemoved += new EventHandler<ItemsEventArgs<SearchRequest>>(searchedItems_ItemsRemoved);
				// Items already in the new list raise no ItemsAdded, so they are processed here as
				// if added.
				searchedItems_ItemsAdded(this, new ItemsEventArgs<SearchRequest>(searchedItems));
				OnPropertyChanged("SearchedItems");
			}
		}

		public ObservableCollectionEx<SearchResult> Results {
			get { return results; }
		}

		/// <summary>
		/// Process returns early while disabled. Disabling clears all results, and enabling
		/// rebuilds them from routes and tracks.
		/// </summary>
		public bool IsDisabled {
			get { return isDisabled; }
			set {
				// Skips redundant work and notification when the value is unchanged.
				if(value == isDisabled) { return; }
				isDisabled = value;
				if(isDisabled) {
					RemoveAll();
				} else {
					SearchAll();
				}
				OnPropertyChanged("IsDisabled");
			}
		}

		public SearchConfiguration Configuration {
			get { return configuration; }
			set {
				configuration = value;
				if(configuration == null) { throw new ArgumentNullException(); }
				configuration.Seal();
				// The configuration is written back to the application settings so it persists
				// with them.
				App.Instance.Settings.SearchConfiguration = configuration;
				photoSearchArgs = configuration.GetPhotoSearchArgs();
				waypointSearchArgs = configuration.GetWaypointSearchArgs();
				// While disabled nothing is recomputed; the new options take effect through
				// SearchAll when search is re-enabled. Requests are not re-searched because they
				// carry their own options.
				if(!this.IsDisabled) {
					RemoveType(typeof(WaypointVM));
					RemoveType(typeof(LocatedPhoto));
					SearchAllWaypoints();
					SearchAllPhotos();
				}
				OnPropertyChanged("Configuration");
			}
		}

		/// <summary>
		/// Each command wraps a handler taking the command argument.
		/// </summary>
		private void CreateCommands() {
			searchPositionCommand = new GenericCommand(SearchPosition);
			searchDateTimeCommand = new GenericCommand(SearchDateTime);
			searchPlaceCommand = new GenericCommand(SearchPlace);
			showSearchListCommand = new GenericCommand(ShowSearchList);
			showSearchConfigurationCommand = new GenericCommand(ShowSearchConfiguration);
			removeItemCommand = new GenericCommand(RemoveItem);
			showDebugInfoCommand = new GenericCommand(ShowDebugInfo);
		}

		private void SearchPosition(object arg) {
			// The search windows receive this service so they can read or change its state while
			// shown modally.
			var wnd = new SearchPositionWindow(this);
			wnd.ShowDialog();
		}

		private void SearchDateTime(object arg) {
			var wnd = new SearchTimeWindow(this);
			wnd.ShowDialog();
		}

		private void SearchPlace(object arg) {
			// Unlike the other windows, this one is not given the service.
			var wnd = new SearchPlaceWindow();
			wnd.ShowDialog();
		}

		private void ShowSearchList(object arg) {
			var wnd = new SearchListWindow(this);
			wnd.ShowDialog();
		}

		private void ShowSearchConfiguration(object arg) {
			var wnd = new SearchConfigurationWindow(this);
			wnd.ShowDialog();
		}

		/// <summary>
		/// Removing from SearchedItems raises ItemsRemoved, which unhooks the request and clears
		/// its results. A non-request argument is cast to null before removal.
		/// </summary>
		private void RemoveItem(object arg) {
			var item = arg as SearchRequest;
			this.SearchedItems.Remove(item);
		}

		private void ShowDebugInfo(object arg) {
			// Shows this service itself in a modal object viewer for inspection.
			var wnd = new ObjectViewer() { Object = this };
			wnd.ShowDialog();
		}

		public GenericCommand SearchPositionCommand {
			get { return searchPositionCommand; }
		}

		public GenericCommand SearchDateTimeCommand {
			get { return searchDateTimeCommand; }
		}

		public GenericCommand SearchPlaceCommand {
			get { return searchPlaceCommand; }
		}

		public GenericCommand ShowSearchListCommand {
			get { return showSearchListCommand; }
		}

		public GenericCommand ShowSearchConfigurationCommand {
			get { return showSearchConfigurationCommand; }
		}

		public GenericCommand RemoveItemCommand {
			get { return removeItemCommand; }
		}

		public GenericCommand ShowDebugInfoCommand {
			get { return showDebugInfoCommand; }
		}

		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged only when there are subscribers.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if(PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
