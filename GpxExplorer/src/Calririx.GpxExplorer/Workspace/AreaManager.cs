/*
 * Owns the 2D drawing area and its nine layers. The constructor adds them in a fixed order, grid
 * first and photos last, and binds the map layer's NetworkMode to the application settings. When
 * the area's context menu opens over a loaded map, it adds the clicked position in three
 * coordinate formats, each copying its text to the clipboard, and a create-waypoint entry.
 * SetEditor must run before that menu opens, because the handler reads the editor's command. Hide
 * and Show take layers out of the area and put them back, and the axis properties pass straight
 * through to the area.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Calririx.CoordinateSystem2D;
using Calririx.CoordinateSystem2D.Layers;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Localization;
using Calririx.Common;
using Calririx.Common.Extensions;
using Calririx.GpxExplorer.WPF;

namespace Calririx.GpxExplorer.Workspace
{
    public class AreaManager
    {
        private Area2D area;
        public Area2D Area
        {
            get { return area; }
            set { area = value; }
        }

        public AreaManager(
            Area2D area,
            PointsLayer pointsLayer,
            GraphLayer routesLayer,
            GraphLayer tracksLayer,
            PhotosLayer photosLayer,
            MapLayer mapLayer,
            Calririx.CoordinateSystem2D.Layers.Grid gridLayer,
            PointsLayer routePointsLayer,
            PointsLayer trackPointsLayer,
            PointsLayer searchResultsLayer
            )
        {
            this.Area = area;
            // The MenuOpening subscription is made once here; assigning a new Area later does not
            // move it to the new area.
            this.area.MenuOpening += new EventHandler<OpenPopupEventArgs>(area_MenuOpening);
            this.PointsLayer = pointsLayer;
            this.RoutePointsLayer = routePointsLayer;
            this.TrackPointsLayer = trackPointsLayer;
            this.SearchResultsLayer = searchResultsLayer;
            this.RoutesLayer = routesLayer;
            this.TracksLayer = tracksLayer;
            this.PhotosLayer = photosLayer;
            this.MapLayer = mapLayer;
            this.GridLayer = gridLayer;

            // Layers go in as grid, map, routes, route points, tracks, track points, points,
            // search results, photos; Show later inserts at index 0, so a hidden layer that is
            // shown again does not return to this position.
            Area.Layers.Add(this.GridLayer);
            Area.Layers.Add(this.MapLayer);
            Area.Layers.Add(this.RoutesLayer);
            Area.Layers.Add(this.RoutePointsLayer);
            Area.Layers.Add(this.TracksLayer);
            Area.Layers.Add(this.TrackPointsLayer);
            Area.Layers.Add(this.PointsLayer);
            Area.Layers.Add(this.SearchResultsLayer);
            Area.Layers.Add(this.PhotosLayer);
            // The binding keeps MapLayer's NetworkMode in step with the NetworkMode setting in
            // App.Instance.Settings.
            System.Windows.Data.BindingOperations.SetBinding(this.MapLayer, Calririx.GpxExplorer.MapLayer.NetworkModeProperty, new System.Windows.Data.Binding("NetworkMode") { Source = App.Instance.Settings });
        }

        public MapLayer MapLayer { get; private set; }

        public PointsLayer PointsLayer { get; private set; }

        public PointsLayer RoutePointsLayer { get; private set; }

        public PointsLayer TrackPointsLayer { get; private set; }
        
        public PointsLayer SearchResultsLayer { get; private set; }

        public GraphLayer RoutesLayer { get; private set; }

        public GraphLayer TracksLayer { get; private set; }

        public PhotosLayer PhotosLayer { get; private set; }

        public Calririx.CoordinateSystem2D.Layers.Grid GridLayer { get; private set; }
        /// <summary>
        /// Stays null until SetEditor is called.
        /// </summary>
        private DataEditor editor;

        public void SetEditor(DataEditor editor)
        {
            this.editor = editor;
        }

        private void area_MenuOpening(object sender, OpenPopupEventArgs e)
        {
            // Extra menu items appear only while the map layer is in the area and has a map
            // loaded; otherwise the menu opens unchanged.
            if (area.Layers.Contains(this.MapLayer) && this.MapLayer.Map != null)
            {
                // Converts the clicked screen position into GPS coordinates using the map layer's
                // current map.
                var pos = this.MapLayer.GetGpsCoordinates(e.Position);
                string[] items = new string[] 
                { 
                    pos.ToString(CoordinationFormat.Seconds), 
                    pos.ToString(CoordinationFormat.Minutes), 
                    pos.ToString(CoordinationFormat.Degrees) 
                };

                // Each item uses its own text as the command parameter, so clicking it copies
                // exactly the text shown.
                foreach (string item in items)
                {
                    MenuItem miCopyClipboard = new MenuItem();
                    miCopyClipboard.FontSize = 8;
                    miCopyClipboard.Header = item;
                    miCopyClipboard.CommandParameter = item;
                    miCopyClipboard.Command = new StringToClipboardCommand();
                    e.AddCustomContent(miCopyClipboard);
                }

                {
                    MenuItem miCreateWpt = new MenuItem();
                    miCreateWpt.Header = LocalizationManager.Instance.GetString("createWaypoint");
                    miCreateWpt.CommandParameter = pos;
                    // If SetEditor has not been called, editor is null and this line throws.
                    miCreateWpt.Command = this.editor.CreateWaypointCommand;
                    e.AddCustomContent(miCreateWpt);
                }
            }
        }
        
        #region Axises

        public bool ShowAxisX
        {
            get
            {
                return this.Area.ShowAxisX;
            }
            set
            {
                this.Area.ShowAxisX = value;
            }
        }

        public bool ShowAxisY
        {
            get
            {
                return this.Area.ShowAxisY;
            }
            set
            {
                this.Area.ShowAxisY = value;
            }
        }

        public AxisDefinition AxisX
        {
            get
            {
                return this.Area.AxisX;
            }
            set
            {
                this.Area.AxisX = value;
            }
        }

        public AxisDefinition AxisY
        {
            get
            {
                return this.Area.AxisY;
            }
            set
            {
                this.Area.AxisY = value;
            }
        }

        #endregion

        public void SetAxisesVisibility(bool visibility)
        {
            this.ShowAxisX = visibility;
            this.ShowAxisY = visibility;
        }

        public void Hide(ILayer layer)
        {
            // Removes every entry that is the same object as layer; if the layer is not present,
            // nothing changes.
            Area.Layers.RemoveWhere(o => Object.ReferenceEquals(o, layer));                
        }

        public void Show(ILayer layer)
        {
            // The Contains check keeps a layer from being added twice; a new entry goes in at
            // index 0, ahead of all others.
            if (!Area.Layers.Contains(layer))
                Area.Layers.Insert(0, layer);
        }
    }
}
