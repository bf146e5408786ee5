/*
 * Places everything on the map by projecting geographic positions through the MapManager. A change
 * of the map's Angle or Provider property invalidates all drawn items. The listener is registered
 * through PropertyChangedEventManager, the WPF weak-event pattern, so these subscriptions do not
 * keep the adapter alive through the map. The neighbours passed to the position methods are
 * ignored, and no map series has a graph constant.
 */
using System;
using System.Windows;
using Calririx.CoordinateSystem2D;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Workspace
{
    public class MapDataAdapter : DataAdapter
    {
        private MapManager map;
        private Common.WeakEventListener listener;
        
        public MapDataAdapter(DataModel model, SearchService searchService, DataView view, MapManager map)
            :base(model, searchService,view)
        {
            this.map = map;
            // The listener field holds the delegate wrapper for as long as the adapter lives,
            // which a weak subscription needs.
            listener = new Common.WeakEventListener(new Common.ReceiveWeakEventDelegate(MapViewChanged));
            System.ComponentModel.PropertyChangedEventManager.AddListener(map, listener, "Angle");
            System.ComponentModel.PropertyChangedEventManager.AddListener(map, listener, "Provider");
            // Map lines are drawn with thickness 3.
            this.Thickness = 3;
            
        }

        private bool MapViewChanged(Type managerType, object sender, EventArgs e)
        {
            Invalidate();
            return true;
        }

        protected override Point? GetSearchRequestPosition(SearchRequest request)
        {
            // Only position requests have a map location; time requests return null and are
            // therefore not drawn.
            if (request is SearchPositionRequest)
            {
                SearchPositionRequest pos = request as SearchPositionRequest;
                return map.Project(pos.Position);
            }
            else return null;
        }

        protected override Point? GetSearchResultPosition(SearchResult result)
        {
            // Only date-time results are placed, at the position of the result they wrap; all
            // others return null.
            if (result is SearchDateTimeResult)
            {
                SearchDateTimeResult time = result as SearchDateTimeResult;
                return map.Project(time.OriginalResultTyped.Position);
            }
            return null;
        }

        protected override Point? GetPhotoPosition(LocatedPhoto photo)
        {
            return map.Project(photo.Position);
        }

        protected override Point? GetWaypointPosition(WaypointVM waypoint)
        {
            return map.Project(waypoint.Source.Position);
        }

        protected override Point? GetTrackPointPosition(TrackVM track, TrackPointVM previous, TrackPointVM current, TrackPointVM next)
        {
            return map.Project(current.Source.Position);
        }

        protected override Point? GetRoutePointPosition(RouteVM route, RoutePointVM previous, RoutePointVM current, RoutePointVM next)
        {
            return map.Project(current.Source.Position);
        }

        protected override AxisOrientation? GetGraphConstantInfo(RouteVM route)
        {
            return null;
        }

        protected override AxisOrientation? GetGraphConstantInfo(TrackVM track)
        {
            return null;
        }
    }
}
