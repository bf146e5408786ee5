using System;
using System.Linq;
using Calririx.GpxExplorer.ViewModel;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Workspace
{
	/// <summary>
	/// Translates the generic Changed notifications of DataModel into typed events. The first
	/// property node names the top-level collection and the last one names the changed property.
	/// </summary>
	public class DataChangeWatcher
	{
		DataModel data;

		public DataChangeWatcher(DataModel data)
		{
			this.data = data;
			this.data.Changed += new EventHandler<ChangedEventArgs>(data_Changed);
		}

		/// <summary>
		/// Occurs when new object is added.
		/// </summary>
		public event EventHandler<WatcherEventArgs<object>> ObjectAdded;
		/// <summary>
		/// Occurs when object is removed.
		/// </summary>
		public event EventHandler<WatcherEventArgs<object>> ObjectRemoved;

		/// <summary>
		/// Occurs when object is selected or deselected.
		/// </summary>
		public event EventHandler<WatcherEventArgs<ISelectable>> IsSelectedChanged;

		/// <summary>
		/// Occurs when object is hidden or displayed.
		/// </summary>
		public event EventHandler<WatcherEventArgs<IHideable>> IsVisibleChanged;
		/// <summary>
		/// Occurs when waypoints are reseted.
		/// </summary>
		public event EventHandler WaypointsReseted;

		/// <summary>
		/// Occurs when routes are reseted.
		/// </summary>
		public event EventHandler RoutesReseted;
		/// <summary>
		/// Occurs when tracks are reseted.
		/// </summary>
		public event EventHandler TracksReseted;
		/// <summary>
		/// Occurs when photos are reseted.
		/// </summary>
		public event EventHandler PhotosReseted;

		/// <summary>
		/// Occurs when track data is changed.
		/// </summary>
		public event EventHandler<WatcherEventArgs<TrackVM>> TrackDataChanged;

		/// <summary>
		/// Occurs when route data is changed.
		/// </summary>
		public event EventHandler<WatcherEventArgs<RouteVM>> RouteDataChanged;

		/// <summary>
		/// Occurs when waypoint data is changed.
		/// </summary>
		public event EventHandler<WatcherEventArgs<WaypointVM>> WaypointDataChanged;	

		/// <summary>
		/// Occurs when photo time is changed.
		/// </summary>
		public event EventHandler<WatcherEventArgs<Photo>> PhotoTimeChanged;	
	
		/// <summary>
		/// Raises the ObjectAdded event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnObjectAdded(WatcherEventArgs<object> e)
		{
			if (ObjectAdded != null)
			{
				ObjectAdded(this, e);
			}
		}

		/// <summary>
		/// Raises the ObjectRemoved event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnObjectRemoved(WatcherEventArgs<object> e)
		{
			if (ObjectRemoved != null)
			{
				ObjectRemoved(this, e);
			}
		}

		/// <summary>
		/// Raises the IsSelectedChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnIsSelectedChanged(WatcherEventArgs<ISelectable> e)
		{
			if (IsSelectedChanged != null)
			{
				IsSelectedChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the IsVisibleChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnIsVisibleChanged(WatcherEventArgs<IHideable> e)
		{
			if (IsVisibleChanged != null)
			{
				IsVisibleChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the WaypointsReseted event.
		/// </summary>
		protected void OnWaypointsReseted()
		{
			if (WaypointsReseted != null)
			{
				WaypointsReseted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the RoutesReseted event.
		/// </summary>
		protected void OnRoutesReseted()
		{
			if (RoutesReseted != null)
			{
				RoutesReseted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the TracksReseted event.
		/// </summary>
		protected void OnTracksReseted()
		{
			if (TracksReseted != null)
			{
				TracksReseted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the PhotosReseted event.
		/// </summary>
		protected void OnPhotosReseted()
		{
			if (PhotosReseted != null)
			{
				PhotosReseted(this, EventArgs.Empty);
			}
		}



		/// <summary>
		/// Raises the RouteDataChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnRouteDataChanged(WatcherEventArgs<RouteVM> e)
		{
			if (RouteDataChanged != null)
			{
				RouteDataChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the TrackDataChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnTrackDataChanged(WatcherEventArgs<TrackVM> e)
		{
			if (TrackDataChanged != null)
			{
				TrackDataChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the WaypointDataChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnWaypointDataChanged(WatcherEventArgs<WaypointVM> e)
		{
			if (WaypointDataChanged != null)
			{
				WaypointDataChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the PhotoTimeChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected void OnPhotoTimeChanged(WatcherEventArgs<Photo> e)
		{
			if (PhotoTimeChanged != null)
			{
				PhotoTimeChanged(this, e);
			}
		}

		/// <summary>
		/// Any ChangeType other than the four handled here throws.
		/// </summary>
		void data_Changed(object sender, ChangedEventArgs e)
		{
			if (e.Type == ChangeType.ChildAdded || e.Type == ChangeType.ChildRemoved)
			{
				ChildAddedOrRemovedEvent(e);
			}
			else if (e.Type == ChangeType.PropertyChanged)
			{
				PropertyChangedEvent(e);
			}
			else if (e.Type == ChangeType.Reset)
			{
				ResetEvent(e);
			}
			else
			{
				throw new Exception("Unknow ChangeType");
			}
		}

		/// <summary>
		/// A reset with an empty property path stands for the whole model and raises all four
		/// resets, in the order waypoints, routes, tracks, photos. Reset paths with other first
		/// names raise nothing.
		/// </summary>
		private void ResetEvent(ChangedEventArgs e)
		{
			if (e.PropertyNodes.Count() == 0)
			{
				OnWaypointsReseted();
				OnRoutesReseted();
				OnTracksReseted();
				OnPhotosReseted();
				return;
			}

			if (e.PropertyNodes.First().Name == "Waypoints")
			{
				OnWaypointsReseted();
			}
			else if (e.PropertyNodes.First().Name == "Routes")
			{
				OnRoutesReseted();
			}
			else if (e.PropertyNodes.First().Name == "Tracks")
			{
				OnTracksReseted();
			}
			else if (e.PropertyNodes.First().Name == "Photos")
			{
				OnPhotosReseted();
			}
		}

		/// <summary>
		/// Paths with at most one node are ignored. The last property name decides selection or
		/// visibility, and the last node is the object that owns the property. Objects that do not
		/// implement the interface are ignored.
		/// </summary>
		private void PropertyChangedEvent(ChangedEventArgs e)
		{
			if (e.PropertyNodes.Count() <= 1)
			{
				return;
			}

			if (e.PropertyNodes.Last().Name == "IsSelected")
			{
				ISelectable n = e.Nodes.Last() as ISelectable;
				if (n != null)
				{
					OnIsSelectedChanged(new WatcherEventArgs<ISelectable>(n));
				}
			}
			else if (e.PropertyNodes.Last().Name == "IsVisible")
			{
				IHideable n = e.Nodes.Last() as IHideable;
				if (n != null)
				{
					OnIsVisibleChanged(new WatcherEventArgs<IHideable>(n));
				}
			}
			else
			{
				// The checks run in order and the first match returns. The second node is the item
				// of the top-level collection and is cast to it; for example, on the path Routes,
				// Points, Source, it is the RouteVM. The cast throws if the node has another type.
				if (e.BeginsPathWith("Waypoints", "Source"))
				{
					OnWaypointDataChanged(new WatcherEventArgs<WaypointVM>((WaypointVM)e.Nodes.ElementAt(1)));
					return;
				}

				if (e.BeginsPathWith("Routes", "Points", "Source"))
				{
					OnRouteDataChanged(new WatcherEventArgs<RouteVM>((RouteVM)e.Nodes.ElementAt(1)));
					return;
				}

				if (e.BeginsPathWith("Routes", "Color"))
				{
					OnRouteDataChanged(new WatcherEventArgs<RouteVM>((RouteVM)e.Nodes.ElementAt(1)));
					return;
				}

				if (e.BeginsPathWith("Tracks", "Segments", "Points", "Source"))
				{
					OnTrackDataChanged(new WatcherEventArgs<TrackVM>((TrackVM)e.Nodes.ElementAt(1)));
					return;
				}

				if (e.BeginsPathWith("Tracks", "Color"))
				{
					OnTrackDataChanged(new WatcherEventArgs<TrackVM>((TrackVM)e.Nodes.ElementAt(1)));
					return;
				}

				// This path passes through Collection, so the Photo is the third node, not the
				// second.
				if (e.BeginsPathWith("Photos", "Collection", "CorrectedCreationTime"))
				{
					OnPhotoTimeChanged(new WatcherEventArgs<Photo>((Photo)e.Nodes.ElementAt(2)));
					return;
				}
			}
		}

		/// <summary>
		/// ObjectAdded or ObjectRemoved is raised first and the owner's data change second.
		/// ObjectType is compared exactly, so subclasses of the point and segment types raise no
		/// data change.
		/// </summary>
		private void ChildAddedOrRemovedEvent(ChangedEventArgs e)
		{
			WatcherEventArgs<object> arg = new WatcherEventArgs<object>(e.Child);

			if (e.Type == ChangeType.ChildAdded)
			{
				OnObjectAdded(arg);
			}
			else
			{
				OnObjectRemoved(arg);
			}

			if (arg.ObjectType == typeof(TrackPointVM))
			{
				WatcherEventArgs<TrackVM> trackArgs = new WatcherEventArgs<TrackVM>((arg.Object as TrackPointVM).Parent.Parent as TrackVM);
				OnTrackDataChanged(trackArgs);
			}
			else if (arg.ObjectType == typeof(TrackSegmentVM))
			{

				WatcherEventArgs<TrackVM> trackArgs = new WatcherEventArgs<TrackVM>((arg.Object as TrackSegmentVM).Parent as TrackVM);
				OnTrackDataChanged(trackArgs);
			}
			else if (arg.ObjectType == typeof(RoutePointVM))
			{
				WatcherEventArgs<RouteVM> routeArgs = new WatcherEventArgs<RouteVM>((arg.Object as RoutePointVM).Parent as RouteVM);
				OnRouteDataChanged(routeArgs);
			}
		}

	}

	/// <summary>
	/// ObjectType stays null when the object is null.
	/// </summary>
	public class WatcherEventArgs<T> : EventArgs
	{
		public WatcherEventArgs(T obj)
		{
			Object = obj;
			if (obj != null)
			{
				ObjectType = obj.GetType();
			}
		}

		/// <summary>
		/// Gets the object.
		/// </summary>
		public T Object { get; private set; }

		/// <summary>
		/// Gets the type of the object parameter.
		/// </summary>
		public Type ObjectType { get; private set; }
	}
}
