/*
 * Models items taken from the clipboard that the user can act on later. ItemFromClipboard records
 * when each item was created and exposes change notification, and subclasses apply themselves to
 * the data model and search service in Execute. CoordinatesFromClipboard holds a position and a
 * name, plus two bindable options that decide whether Execute adds a waypoint, queues a position
 * search, does both or does nothing.
 */
using System;
using System.ComponentModel;
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Workspace;
using System.Windows.Media;

namespace Calririx.GpxExplorer.Workspace
{
    public abstract class ItemFromClipboard : INotifyPropertyChanged
    {
        DateTime creationTime;

        public ItemFromClipboard()
        {
            // Local time at construction. It has no setter, so it never changes afterwards.
            creationTime = DateTime.Now;
        }

        public DateTime CreationTime
        {
            get
            {
                return creationTime;
            }
        }

        public abstract void Execute(DataModel data, SearchService searchService);

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    public class CoordinatesFromClipboard : ItemFromClipboard
    {
        GpsCoordinates coordinates;
        String waypointName;
        bool createWaypoint;
        bool search;
        Color searchColor;

        /// <summary>
        /// Coordinates are fixed once built. The name goes through the property even though nothing
        /// can be subscribed yet. Both action flags start false.
        /// </summary>
        public CoordinatesFromClipboard(GpsCoordinates coordinates, String waypointName)
        {
            this.coordinates = coordinates;

            WaypointName = waypointName;
        }

        public GpsCoordinates Coordinates
        {
            get
            {
                return coordinates;
            }
        }

        public String WaypointName
        {
            get
            {
                return waypointName;
            }
            set
            {
                waypointName = value;
                OnPropertyChanged("WaypointName");
            }
        }

        public Boolean CreateWaypoint
        {
            get
            {
                return createWaypoint;
            }
            set
            {
                createWaypoint = value;
                OnPropertyChanged("CreateWaypoint");
            }
        }

        public Boolean Search
        {
            get
            {
                return search;
            }
            set
            {
                search = value;
                OnPropertyChanged("Search");
            }
        }

        public Color SearchColor
        {
            get
            {
                return searchColor;
            }
            set
            {
                searchColor = value;
                OnPropertyChanged("SearchColor");
            }
        }

        public override void Execute(DataModel data, SearchService searchService)
        {
            // The two flags are independent. With both false, Execute changes nothing. With both
            // true, the same coordinates become a new waypoint and a search entry.
            if (CreateWaypoint)
            {
                var waypt = new WaypointDefault();
                waypt.Position = coordinates;
                // The waypoint takes the name as it is when Execute runs, including edits made
                // after construction.
                waypt.Name = waypointName;

                data.Waypoints.Add(new WaypointVM(waypt));
            }
            if (Search)
            {
                // Distances are read from the search configuration when Execute runs, not when the
                // item was captured, and SearchInGaps is on for every clipboard search.
                searchService.SearchedItems.Add(new SearchPositionRequest()
                {
                    Position = coordinates,
                    MaxDistance = searchService.Configuration.MaxWaypointDistance,
                    ShowAgainDistance = searchService.Configuration.SearchAgainWaypointDistance,
                    Color1 = SearchColor,
                    SearchInGaps = true
                });
            }
        }
    }
}
