/*
 * Holds the workspace's waypoints, routes, tracks and photos as watched properties tied to one
 * DataChangeWatcher. The same collection instances are exposed in two ways: AllObjects is a
 * CompositeCollection for WPF binding, and GetAllObjects gives a flat sequence for code.
 */
using System.Collections.Generic;
using System.Linq;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Workspace
{
	public class DataModel : DataItem
	{
		public DataModel()
		{
			// The watcher is created first because the Photos definition below receives it.
			Watcher = new DataChangeWatcher(this);

			DefineWatchedProperty("Waypoints", new ObservableCollectionEx<ViewModel.WaypointVM>());
			DefineWatchedProperty("Routes", new ObservableCollectionEx<ViewModel.RouteVM>());
			DefineWatchedProperty("Tracks", new ObservableCollectionEx<ViewModel.TrackVM>());

			// Photos is built from the Tracks collection, so Tracks must already be defined as a
			// watched property.
			DefineWatchedProperty("Photos", new Data.Photos(Tracks, Watcher));

			// The containers refer to the same collections, so adding to or removing from
			// Waypoints, Routes or Tracks shows in AllObjects. Photos are not included.
			AllObjects = new System.Windows.Data.CompositeCollection();
			AllObjects.Add(new System.Windows.Data.CollectionContainer { Collection = Waypoints });
			AllObjects.Add(new System.Windows.Data.CollectionContainer { Collection = Routes });
			AllObjects.Add(new System.Windows.Data.CollectionContainer { Collection = Tracks });
		}

		public IEnumerable<DataItem> GetAllObjects()
		{
			// Items come in the order waypoints, routes, tracks.
			return Waypoints.Cast<DataItem>().Concat(Routes).Concat(Tracks);
		}

		public ObservableCollectionEx<ViewModel.WaypointVM> Waypoints
		{
			get { return GetWatchedProperty<ObservableCollectionEx<ViewModel.WaypointVM>>("Waypoints"); }
		}
		public ObservableCollectionEx<ViewModel.RouteVM> Routes
		{
			get { return GetWatchedProperty<ObservableCollectionEx<ViewModel.RouteVM>>("Routes"); }
		}
		public ObservableCollectionEx<ViewModel.TrackVM> Tracks
		{
			get { return GetWatchedProperty<ObservableCollectionEx<ViewModel.TrackVM>>("Tracks"); }
		}

		public Data.Photos Photos
		{
			get { return GetWatchedProperty<Data.Photos>("Photos"); }
		}

		public System.Windows.Data.CompositeCollection AllObjects { get; private set; }

		public DataChangeWatcher Watcher { get; private set; }
	}
}
