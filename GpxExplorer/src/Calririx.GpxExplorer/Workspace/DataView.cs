/*
 * Holds the display settings that belong to one view (highlighting, gap handling, graph axes,
 * point styles) and switches the shared AreaManager between a map presentation and a graph
 * presentation. Each mode switch reconfigures the area's axes and layers, detaches the adapter of
 * the other mode, creates a new MapDataAdapter or GraphDataAdapter, copies the stored settings
 * into it through InitializeAdapter, attaches it and fits the view to its bounding box. Property
 * setters forward a new value to whichever adapter currently exists and then store it, so the
 * fields carry the settings into the next adapter that gets created. The class also builds
 * commands for showing and hiding model items, changing track point selection, resetting the view
 * and exporting the area as a 300 dpi bitmap.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Calririx.GpxExplorer.ViewModel;
using Calririx.Common;
using Calririx.CoordinateSystem2D;
using Calririx.Maps;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Windows.Media;
using Calririx.Common.Extensions;
using Calririx.GpxExplorer.Localization;
using System.Windows.Data;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// Stores data which belongs to one view only.
    /// Adapters are derived from these objects
    /// </summary>
    public class DataView : INotifyPropertyChanged
    {
        /// <summary>
        /// Collaborators passed into the constructor; area is the drawing surface that both kinds
        /// of adapter attach to and that SetMapMode and SetGraphMode reconfigure.
        /// </summary>
        DataModel model;
        AreaManager area;
        SearchService searchService;
        MapManager map;

        /// <summary>
        /// After SetMapMode graphDataAdapter is null, and after SetGraphMode mapDataAdapter is
        /// null; ResetView relies on this to tell which mode is active.
        /// </summary>
        GraphDataAdapter graphDataAdapter;
        MapDataAdapter mapDataAdapter;
        WaypointStyle waypointStyle;
        RoutePointStyle routePointStyle;
        TrackPointStyle trackPointStyle;
        SearchPointStyle searchPointStyle;

        /// <summary>
        /// Defaults that InitializeAdapter copies into every newly created adapter; they persist
        /// across mode switches because adapters are recreated, not reused.
        /// </summary>
        bool highlightEnabled = true;
        TrackPointAttributeInfo highlightedAttribute = TrackPointAttributeInfo.Elevation;
        double highlightLevel = 0.7;
        bool includeGaps = true;
        bool fillGaps;
        bool mapMode;
        bool graphMode;

        bool graphShowPhotos = true;
        bool graphShowWaypoints = true;
        bool graphShowSearchResults = true;

        /// <summary>
        /// graphX and graphXJoined together select one of five X-axis options; the joined flag only
        /// matters for Distance and Duration.
        /// </summary>
        TrackPointAttributeInfo graphX = TrackPointAttributeInfo.Distance;
        bool graphXJoined = true;
        TrackPointAttributeInfo graphY = TrackPointAttributeInfo.Elevation;

        /// <summary>
        /// Point styles come from the application settings. Commands are created before the first
        /// mode switch, and SetMapMode runs here so the area is configured and a map adapter is
        /// attached before anything reads from the view; graphMode keeps its default of false.
        /// </summary>
        public DataView(DataModel model, SearchService searchService, AreaManager area, MapManager map)
        {
            this.model = model;
            this.area = area;
            this.searchService = searchService;
            this.map = map;

            this.WaypointStyle = App.Instance.Settings.WaypointStyle;
            this.RoutePointStyle = App.Instance.Settings.RoutePointStyle;
            this.TrackPointStyle = App.Instance.Settings.TrackPointStyle;
            this.SearchPointStyle = App.Instance.Settings.SearchPointStyle;

            CreateCommands();

            mapMode = true;
            SetMapMode();
        }

        public bool HighlightEnabled
        {
            get { return highlightEnabled; }
            // Forwards to the active adapter before storing, so the visible data and the stored
            // setting stay in step; the same pattern is used by the other highlight and gap
            // setters below.
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.ColorHighlight = value;
                if (mapDataAdapter != null)
                    mapDataAdapter.ColorHighlight = value;

                highlightEnabled = value;
                OnPropertyChanged("HighlightEnabled");
            }
        }

        public TrackPointAttributeInfo HighlightedAttribute
        {
            get { return highlightedAttribute; }
            set
            {
                // A null attribute is ignored entirely: the previous attribute stays active and no
                // change notification is raised.
                if (value == null)
                    return;

                if (graphDataAdapter != null)
                   graphDataAdapter.HighlightedAttribute = value;
                if (mapDataAdapter != null)
                    mapDataAdapter.HighlightedAttribute = value;

                highlightedAttribute = value;
                OnPropertyChanged("HighlightedAttribute");
            }
        }

        public double HighlightLevel
        {
            get { return highlightLevel; }
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.ColorHighlightLevel = value;
                if (mapDataAdapter != null)
                    mapDataAdapter.ColorHighlightLevel = value;

                highlightLevel = value;
                OnPropertyChanged("HighlightLevel");
            }
        }

        public bool IncludeGaps
        {
            get { return includeGaps; }
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.IncludeGaps = value;
                if (mapDataAdapter != null)
                    mapDataAdapter.IncludeGaps = value;

                includeGaps = value;
                OnPropertyChanged("IncludeGaps");
            }
        }

        public bool FillGaps
        {
            get { return fillGaps; }
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.FillGaps = value;
                if (mapDataAdapter != null)
                    mapDataAdapter.FillGaps = value;

                fillGaps = value;
                OnPropertyChanged("FillGaps");
            }
        }

        /// <summary>
        /// Graph-only option: there is no map counterpart, so it only reaches the graph adapter,
        /// here or later through InitializeAdapter.
        /// </summary>
        public bool GraphShowPhotos
        {
            get { return graphShowPhotos; }
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.ShowPhotos = value;

                graphShowPhotos = value;
                OnPropertyChanged("GraphShowPhotos");
            }
        }

        public bool GraphShowWaypoints
        {
            get { return graphShowWaypoints; }
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.ShowWaypoints = value;

                graphShowWaypoints = value;
                OnPropertyChanged("GraphShowWaypoints");
            }
        }

        public bool GraphShowSearchResults
        {
            get { return graphShowSearchResults; }
            set
            {
                if (graphDataAdapter != null)
                    graphDataAdapter.ShowSearchResults = value;

                graphShowSearchResults = value;
                OnPropertyChanged("GraphShowSearchResults");
            }
        }

        public bool MapMode
        {
            get { return mapMode; }
            set
            {
                // MapMode and GraphMode are always each other's negation, so both notifications
                // are raised whichever one changes. Assigning the current value again still
                // rebuilds the adapter and refits the view.
                if (value)
                {
                    graphMode = false;
                    mapMode = true;
                    SetMapMode();
                }
                else
                {
                    graphMode = true;
                    mapMode = false;
                    SetGraphMode();
                }
                OnPropertyChanged("GraphMode");
                OnPropertyChanged("MapMode");
            }
        }

        public bool GraphMode
        {
            get { return graphMode; }
            set
            {
                // Mirror of MapMode: true enters graph mode, false returns to map mode.
                if (value)
                {
                    graphMode = true;
                    mapMode = false;
                    SetGraphMode();
                }
                else
                {
                    graphMode = false;
                    mapMode = true;
                    SetMapMode();
                }
                OnPropertyChanged("GraphMode");
                OnPropertyChanged("MapMode");
            }
        }

        public bool GraphXDistance
        {
            // The X-axis options behave as a group where only the selected option reads true.
            // Attributes are compared by their Attribute value rather than by instance. The setter
            // ignores the assigned value, so even assigning false selects this option.
            get { return graphX.Attribute == TrackPointAttributeInfo.Distance.Attribute && !graphXJoined; }
            set
            {
                graphX = TrackPointAttributeInfo.Distance;
                graphXJoined = false;
                AxisXChanged();
            }
        }

        public bool GraphXDistanceJoined
        {
            // Same as GraphXDistance but with the joined flag set, so exactly one of the two
            // distance options reads true at a time.
            get { return graphX.Attribute == TrackPointAttributeInfo.Distance.Attribute && graphXJoined; }
            set
            {
                graphX = TrackPointAttributeInfo.Distance;
                graphXJoined = true;
                AxisXChanged();
            }
        }

        public bool GraphXDuration
        {
            get { return graphX.Attribute == TrackPointAttributeInfo.Duration.Attribute && !graphXJoined; }
            set
            {
                graphX = TrackPointAttributeInfo.Duration;
                graphXJoined = false;
                AxisXChanged();
            }
        }

        public bool GraphXDurationJoined
        {
            get { return graphX.Attribute == TrackPointAttributeInfo.Duration.Attribute && graphXJoined; }
            set
            {
                graphX = TrackPointAttributeInfo.Duration;
                graphXJoined = true;
                AxisXChanged();
            }
        }

        public bool GraphXDateTime
        {
            // The joined flag is neither checked nor changed for DateTime, so it keeps whatever
            // Distance or Duration left behind.
            get { return graphX.Attribute == TrackPointAttributeInfo.DateTime.Attribute; }
            set
            {
                graphX = TrackPointAttributeInfo.DateTime;
                AxisXChanged();
            }
        }

        /// <summary>
        /// All five X options are notified because selecting one changes the others' values. In map
        /// mode only the fields change; the graph adapter picks them up through InitializeAdapter
        /// when graph mode is entered.
        /// </summary>
        private void AxisXChanged()
        {
            OnPropertyChanged("GraphXDistance");
            OnPropertyChanged("GraphXDistanceJoined");
            OnPropertyChanged("GraphXDuration");
            OnPropertyChanged("GraphXDurationJoined");
            OnPropertyChanged("GraphXDateTime");

            if (graphDataAdapter != null)
            {
                // The adapter receives the new attribute before the axis is rebuilt and the view
                // is fitted, so the bounding box is computed from the new X values.
                graphDataAdapter.XAttribute = graphX;
                graphDataAdapter.XJoined = graphXJoined;
                CreateAxisX();
                graphDataAdapter.GetBoundingBox();
                ResetView();
            }
        }

        public bool GraphYDistance
        {
            // Y options compare against the TrackPointAttribute value directly; as with X, the
            // setters ignore the assigned value and only select this option.
            get { return graphY.Attribute == TrackPointAttribute.Distance; }
            set
            {
                graphY = TrackPointAttributeInfo.Distance;
                AxisYChanged();
            }
        }

        public bool GraphYDuration
        {
            get { return graphY.Attribute == TrackPointAttribute.Duration; }
            set
            {
                graphY = TrackPointAttributeInfo.Duration;
                AxisYChanged();
            }
        }

        public bool GraphYElevation
        {
            get { return graphY.Attribute == TrackPointAttribute.Elevation; }
            set
            {
                graphY = TrackPointAttributeInfo.Elevation;
                AxisYChanged();
            }
        }

        public bool GraphYSpeed
        {
            get { return graphY.Attribute == TrackPointAttribute.Speed; }
            set
            {
                graphY = TrackPointAttributeInfo.Speed;
                AxisYChanged();
            }
        }

        public bool GraphYVerticalSpeed
        {
            get { return graphY.Attribute == TrackPointAttribute.VerticalSpeed; }
            set
            {
                graphY = TrackPointAttributeInfo.VerticalSpeed;
                AxisYChanged();
            }
        }

        public bool GraphYAcceleration
        {
            get { return graphY.Attribute == TrackPointAttribute.Acceleration; }
            set
            {
                graphY = TrackPointAttributeInfo.Acceleration;
                AxisYChanged();
            }
        }

        public bool GraphYSlope
        {
            get { return graphY.Attribute == TrackPointAttribute.Slope; }
            set
            {
                graphY = TrackPointAttributeInfo.Slope;
                AxisYChanged();
            }
        }

        /// <summary>
        /// All seven Y options are notified so that only the newly selected one reads true. The
        /// axis and view are only touched in graph mode.
        /// </summary>
        private void AxisYChanged()
        {
            OnPropertyChanged("GraphYDistance");
            OnPropertyChanged("GraphYDuration");
            OnPropertyChanged("GraphYElevation");
            OnPropertyChanged("GraphYSpeed");
            OnPropertyChanged("GraphYVerticalSpeed");
            OnPropertyChanged("GraphYAcceleration");
            OnPropertyChanged("GraphYSlope");

            if (graphDataAdapter != null)
            {
                graphDataAdapter.YAttribute = graphY;
                CreateAxisY();
                ResetView();
            }
        }

        /// <summary>
        /// Style properties only store and notify; nothing here passes them to the adapters.
        /// </summary>
        public WaypointStyle WaypointStyle
        {
            get { return waypointStyle; }
            set
            {
                waypointStyle = value;
                OnPropertyChanged("WaypointStyle");
            }
        }

        public RoutePointStyle RoutePointStyle
        {
            get { return routePointStyle; }
            set
            {
                routePointStyle = value;
                OnPropertyChanged("RoutePointStyle");
            }
        }

        public TrackPointStyle TrackPointStyle
        {
            get { return trackPointStyle; }
            set
            {
                trackPointStyle = value;
                OnPropertyChanged("TrackPointStyle");
            }
        }

        public SearchPointStyle SearchPointStyle
        {
            get { return searchPointStyle; }
            set
            {
                searchPointStyle = value;
                OnPropertyChanged("SearchPointStyle");
            }
        }

        /// <summary>
        /// Map mode uses a reversed Y axis, shows the map layer, hides the grid, turns off
        /// coordinate popups and hides both axes before any map adapter is created.
        /// </summary>
        private void SetMapMode()
        {
            area.AxisY = new LinearAxis { Reverse = true };
            area.AxisX = new LinearAxis { Reverse = false };

            area.Area.View.SetCenter(new Point(0.5,0.5));
            area.Area.View.SetZoom(100);

            area.Area.ShowCoordinatesInPopup = false;
            area.Show(area.MapLayer);
            area.Hide(area.GridLayer);

            area.Area.View.SetCenter(new Point(0.5, 0.5));
            area.Area.View.SetZoom(100, 100);

            area.ShowAxisX = false;
            area.ShowAxisY = false;

            // The graph adapter must be detached before the map adapter attaches to the same area,
            // and the field is cleared so ResetView and the setters stop addressing it.
            if (graphDataAdapter != null)
            {
                graphDataAdapter.Detach(true);
                graphDataAdapter = null;
            }

            mapDataAdapter = new MapDataAdapter(model, searchService, this, map);
            InitializeAdapter(mapDataAdapter);
            mapDataAdapter.Attach(area);

            // Fits the view to the map data; with no data SetView falls back to the default center
            // and zoom.
            var boundingBox = mapDataAdapter.GetBoundingBox(); 
            SetView(boundingBox, true);
        }

        /// <summary>
        /// Three cases: no bounding box gives the default view centered at (0.5, 0.5) with zoom 100
        /// on both axes; a single point in map mode centers on that point and applies the map's
        /// first zoom level, since a point has no extent to fit; anything else is fitted with
        /// SetBounds, which also receives the map-mode flag. In graph mode a single point goes to
        /// SetBounds as well.
        /// </summary>
        private void SetView(Bounds? boundingBox, bool isMapMode)
        {
            if (!boundingBox.HasValue)
            {
                area.Area.View.SetCenter(new Point(0.5,0.5));
                area.Area.View.SetZoom(100, 100);
                return;
            }

            if (boundingBox.Value.IsOnePoint && isMapMode)
            {
                area.Area.View.SetCenter(boundingBox.Value.Min);

                // Casting to a nullable lets FirstOrDefault return null when the map has no zoom
                // levels, in which case only the center is set and the zoom stays as it was.
                ZoomLevel? zoomLevel = map.ZoomLevels.Cast<ZoomLevel?>().FirstOrDefault();
                if (zoomLevel.HasValue)
                    map.SetZoomLevel(zoomLevel.Value);
            }
            else
                area.Area.View.SetBounds(boundingBox.Value.Min, boundingBox.Value.Max, isMapMode);
        }

        /// <summary>
        /// Chooses the adapter by checking graphDataAdapter first; otherwise it uses
        /// mapDataAdapter, which is the one present in map mode.
        /// </summary>
        private void ResetView()
        {
            if (graphDataAdapter != null)
            {
                var boundingBox = graphDataAdapter.GetBoundingBox();
                SetView(boundingBox, false);
            }
            else
            {
                var boundingBox = mapDataAdapter.GetBoundingBox();
                SetView(boundingBox, true);
            }
        }

        /// <summary>
        /// Axes are created from the current graphX and graphY before the graph adapter exists, and
        /// the grid layer replaces the map layer with coordinate popups enabled.
        /// </summary>
        private void SetGraphMode()
        {
            area.Hide(area.MapLayer);
            area.Show(area.GridLayer);
            area.Area.ShowCoordinatesInPopup = true;

            CreateAxisX();
            CreateAxisY();
            area.ShowAxisX = true;
            area.ShowAxisY = true;

            // Detaching the map adapter first keeps only one adapter attached to the area.
            if (mapDataAdapter != null)
            {
                mapDataAdapter.Detach(true);
                mapDataAdapter = null;
            }

            graphDataAdapter = new GraphDataAdapter(model, searchService, this);
            InitializeAdapter(graphDataAdapter);
            graphDataAdapter.Attach(area);

            var boundingBox = graphDataAdapter.GetBoundingBox();
            SetView(boundingBox, false);
        }

        /// <summary>
        /// Copies the shared settings into a freshly created adapter; a graph adapter additionally
        /// receives the graph visibility flags and both axis attributes.
        /// </summary>
        private void InitializeAdapter(DataAdapter adapter)
        {
            adapter.ColorHighlight = HighlightEnabled;
            adapter.FillGaps = FillGaps;
            adapter.HighlightedAttribute = HighlightedAttribute;
            adapter.IncludeGaps = IncludeGaps;
            adapter.ColorHighlightLevel = HighlightLevel;

            if (adapter is GraphDataAdapter)
            {
                var graphAdapter = adapter as GraphDataAdapter;

                graphAdapter.ShowPhotos = GraphShowPhotos;
                graphAdapter.ShowWaypoints = graphShowWaypoints;
                graphAdapter.ShowSearchResults = GraphShowSearchResults;

                graphAdapter.XAttribute = graphX;
                // This assignment goes through the graphDataAdapter field, so it relies on
                // SetGraphMode assigning the field to this same instance before calling
                // InitializeAdapter.
                graphDataAdapter.XJoined = graphXJoined;
                graphAdapter.YAttribute = graphY;
            }
        }

        /// <summary>
        /// Duration uses a DateTimeAxis with IsDateTime off and every other attribute a LinearAxis.
        /// The caption is bound to the localization entry "graph" plus the attribute name, so
        /// Speed, for example, looks up "graphSpeed".
        /// </summary>
        private void CreateAxisY()
        {
            AxisDefinition axis;
            if (graphY.Attribute == TrackPointAttribute.Duration)
                axis = new DateTimeAxis { IsDateTime = false };
            else
                axis = new LinearAxis();

            // The caption is attached with WPF data binding rather than set to a fixed string.
            var binding = LocalizationManager.Instance.GetBinding("graph" + graphY.Attribute);
            BindingOperations.SetBinding(axis, AxisDefinition.CaptionProperty, binding);

            area.AxisY = axis;
        }

        /// <summary>
        /// Only Distance, Duration and DateTime get a dedicated axis and caption; any other
        /// attribute gets a plain LinearAxis with no caption binding.
        /// </summary>
        private void CreateAxisX()
        {
            AxisDefinition axis;
            if (graphX.Attribute == TrackPointAttribute.Distance)
            {
                axis = new LinearAxis();
                var binding = LocalizationManager.Instance.GetBinding("graphDistance");
                BindingOperations.SetBinding(axis, AxisDefinition.CaptionProperty, binding);
            }
            else if (graphX.Attribute == TrackPointAttribute.Duration)
            {
                axis = new DateTimeAxis { IsDateTime = false };
                var binding = LocalizationManager.Instance.GetBinding("graphDuration");
                BindingOperations.SetBinding(axis, AxisDefinition.CaptionProperty, binding);
            }
            else if (graphX.Attribute == TrackPointAttribute.DateTime)
            {
                // DateTime is the only case with IsDateTime on; Duration shares the DateTimeAxis
                // type but with it off.
                axis = new DateTimeAxis { IsDateTime = true };
                var binding = LocalizationManager.Instance.GetBinding("graphDateTime");
                BindingOperations.SetBinding(axis, AxisDefinition.CaptionProperty, binding);
            }
            else //Should never happen
                axis = new LinearAxis();

            area.AxisX = axis;
        }

        #region Commands

        public GenericCommand ShowAllWaypointsCommand { get { return showAllWaypointsCommand; } }
        public GenericCommand ShowAllRoutesCommand { get { return showAllRoutesCommand; } }
        public GenericCommand ShowAllTracksCommand { get { return showAllTracksCommand; } }
        public GenericCommand ShowAllGCsCommand { get { return showAllGCsCommand; } }
        public GenericCommand HideAllWaypointsCommand { get { return hideAllWaypointsCommand; } }
        public GenericCommand HideAllRoutesCommand { get { return hideAllRoutesCommand; } }
        public GenericCommand HideAllTracksCommand { get { return hideAllTracksCommand; } }
        public GenericCommand HideAllGCsCommand { get { return hideAllGCsCommand; } }
        public GenericCommand ResetViewCommand { get { return resetViewCommand; } }
        public GenericCommand ExportBitmapCommand { get { return exportBitmapCommand; } }
        public GenericCommand ExportBitmapToClipboardCommand { get { return exportBitmapToClipboardCommand; } }

        GenericCommand showAllWaypointsCommand;
        GenericCommand showAllRoutesCommand;
        GenericCommand showAllTracksCommand;
        GenericCommand showAllGCsCommand;
        GenericCommand hideAllWaypointsCommand;
        GenericCommand hideAllRoutesCommand;
        GenericCommand hideAllTracksCommand;
        GenericCommand hideAllGCsCommand;
        GenericCommand resetViewCommand;
        GenericCommand exportBitmapCommand;
        GenericCommand exportBitmapToClipboardCommand;

        public GenericCommand UnselectAllTrackPointsCommand { get; private set; }
        public GenericCommand SelectElevationExtremeTrackPointsCommand { get; private set; }

        /// <summary>
        /// Renders the area at 300 dpi instead of the 96 dpi of WPF device-independent units, so
        /// the pixel size grows by 300/96. For example, an area 960 units wide gives 960 * 96 / 96
        /// * 300 / 96 = 3000 pixels, truncated to an int.
        /// </summary>
        private void ExportBitmap(bool clipboard)
        {
            var renderWidth = (int)(area.Area.ActualWidth * 96 / 96 * 300 / 96);
            var renderHeight = (int)(area.Area.ActualHeight * 96 / 96 * 300 / 96);

            // Declaring 300 dpi together with the enlarged pixel size keeps the image the same
            // physical size as the area on screen.
            var target = new RenderTargetBitmap(
                renderWidth, 
                renderHeight, 
                300, 
                300, 
                PixelFormats.Default);

            //This fills white background
            target.Render(GetWhiteBackground());
            // The white rectangle is rendered first and the area on top of it; reversing the order
            // would cover the area's content with white.
            target.Render(area.Area);  

            // Clipboard export needs no file; otherwise a save dialog is shown, and cancelling it
            // writes nothing.
            if (clipboard)
            {
                System.Windows.Clipboard.SetImage(target);
            }
            else
            {
                var dlg = new SaveFileDialog();

                if (dlg.ShowDialog() == true)
                {
                    // The image is always PNG-encoded whatever file name is chosen, and
                    // FileMode.Create replaces an existing file.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(target));
                    using (var stream = new FileStream(dlg.FileName, FileMode.Create))
                        encoder.Save(stream);
                }
            }
        }

        /// <summary>
        /// A white rectangle the size of the area in device-independent units with no outline, so
        /// target.Render scales it to the bitmap at 300 dpi along with the area.
        /// </summary>
        private Visual GetWhiteBackground()
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(
                    Brushes.White,
                    null,
                    new Rect(0, 0, area.Area.ActualWidth, area.Area.ActualHeight));
            }

            return visual;
        }

        #endregion
        
        /// <summary>
        /// The command parameter arrives through an 'as TrackVM' cast, so a null or non-track
        /// parameter ends up here as null and does nothing.
        /// </summary>
        private void UnselectTrackPoints(TrackVM track)
        {
            if (track == null)
                return;

            foreach (var point in track.GetAllPoints())
                point.IsSelected = false;
        }

        /// <summary>
        /// Replaces the track's selection rather than adding to it: points marked as local
        /// elevation extremes become selected and every other point is deselected.
        /// </summary>
        private void SelectElevationExtremeTrackPoints(TrackVM track)
        {
            if (track == null)
                return;

            foreach (var point in track.GetAllPoints())
                point.IsSelected = (point.ElevationLocalExtreme != ElevationExtreme.None);
        }
        
        /// <summary>
        /// Show and hide commands set IsVisible on every waypoint, route or track in the model; the
        /// GC variants only touch waypoints whose source carries a Geocache. None of the commands
        /// takes a parameter except the two track point commands, which expect the track.
        /// </summary>
        private void CreateCommands()
        {
            showAllWaypointsCommand = new GenericCommand(o =>
                model.Waypoints.ForEach(i => i.IsVisible = true));
            showAllRoutesCommand = new GenericCommand(o =>
                model.Routes.ForEach(i => i.IsVisible = true));
            showAllTracksCommand = new GenericCommand(o =>
                model.Tracks.ForEach(i => i.IsVisible = true));
            showAllGCsCommand = new GenericCommand(o =>
                model.Waypoints.Where(i => i.Source.Geocache != null).ForEach(i => i.IsVisible = true));
            hideAllWaypointsCommand = new GenericCommand(o =>
                model.Waypoints.ForEach(i => i.IsVisible = false));
            hideAllRoutesCommand = new GenericCommand(o =>
                model.Routes.ForEach(i => i.IsVisible = false));
            hideAllTracksCommand = new GenericCommand(o =>
                model.Tracks.ForEach(i => i.IsVisible = false));
            hideAllGCsCommand = new GenericCommand(o =>
                model.Waypoints.Where(i => i.Source.Geocache != null).ForEach(i => i.IsVisible = false));

            exportBitmapCommand = new GenericCommand(o => ExportBitmap(false));
            exportBitmapToClipboardCommand = new GenericCommand(o => ExportBitmap(true));

            // ResetView fits the view to the data of whichever adapter is active.
            resetViewCommand= new GenericCommand(o => ResetView());

            UnselectAllTrackPointsCommand = new GenericCommand(o => UnselectTrackPoints(o as TrackVM));
            SelectElevationExtremeTrackPointsCommand = new GenericCommand(o => SelectElevationExtremeTrackPoints(o as TrackVM));
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check covers the case where nothing has subscribed to PropertyChanged yet.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
