/*
 * Connects the user's map sources to the map layer. It keeps the selected source in step with the
 * settings, builds a tile provider for it over one disk cache and hands that provider to MapLayer,
 * aborting the previous provider on each switch and at application exit. It also rotates the map
 * while keeping the view centre on the same place, projects GPS coordinates into the rotated map's
 * coordinates, and sets the zoom so a chosen level shows tiles at their own size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Calririx.Common;
using Calririx.CoordinateSystem2D;
using Calririx.GpxExplorer.UI;
using Calririx.Maps;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// Mapa pod daty: vybraný uživatelský zdroj map, jeho poskytovatel dlaždic pro MapLayer, natočení mapy a projekce GPS souřadnic.
    /// </summary>
    public class MapManager : INotifyPropertyChanged
    {
        private readonly AreaManager areaManager;
        private readonly ViewInfo view;
        private readonly IMapCache cache;
        private CustomWebMapSource selectedSource;
        private IMapProvider provider;
        private double angle;
        /// <summary>
        /// Fallback for Project when there is no provider or the provider yields NaN.
        /// </summary>
        private readonly IMapProjection mercator = new Calririx.Maps.Sources.MercatorProjection();

        public MapManager(AreaManager areaManager, ViewInfo view)
        {
            this.areaManager = areaManager;
            this.view = view;
            this.Logger = new UsageLogger();
            // Tiles are cached in a folder under the user's LocalApplicationData, created with a
            // 30-day span and shared by every provider created here.
            this.cache = new FileMapCache(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GpxExplorer", "MapCache"),
                TimeSpan.FromDays(30));

            AddSourceCommand = new GenericCommand(AddSource);
            RemoveSourceCommand = new GenericCommand(RemoveSource);
            ShowStatisticsCommand = new GenericCommand(o => new MapStatisticsWindow(Logger).Show());

            Sources.CollectionChanged += Sources_CollectionChanged;
            // Restores the source saved by UniqueName in the settings, otherwise the first one.
            // With no sources this sets null, which leaves MapLayer without a map.
            SelectedSource = Sources.FirstOrDefault(s => s.UniqueName == Settings.SelectedMapSource) ?? Sources.FirstOrDefault();
            // Aborts the current provider when the application exits, as SetProvider does on each
            // switch.
            Application.Current.Exit += (s, e) =>
            {
                if (provider != null)
                    provider.Abort();
            };
        }

        private Settings Settings
        {
            get { return App.Instance.Settings; }
        }

        /// <summary>
        /// Uživatelské zdroje map (uložené v nastavení).
        /// </summary>
        public ObservableCollection<CustomWebMapSource> Sources
        {
            get { return Settings.CustomMapSources; }
        }

        /// <summary>
        /// Zdroj, jehož mapa se zobrazuje; jeho UniqueName se ukládá do Settings.SelectedMapSource.
        /// </summary>
        public CustomWebMapSource SelectedSource
        {
            get { return selectedSource; }
            set
            {
                // Moves the Changed subscription from the old source to the new one, so only edits
                // of the selected source rebuild the provider.
                if (selectedSource != null)
                    selectedSource.Changed -= SelectedSource_Changed;
                selectedSource = value;
                if (selectedSource != null)
                    selectedSource.Changed += SelectedSource_Changed;
                Settings.SelectedMapSource = selectedSource == null ? null : selectedSource.UniqueName;
                // A new WebMapProvider is built on every assignment, even of the same source;
                // SelectedSource_Changed relies on this to refresh the map after an edit.
                SetProvider(selectedSource == null ? null : new WebMapProvider(cache, selectedSource, Logger));
                OnPropertyChanged("SelectedSource");
            }
        }

        /// <summary>
        /// Poskytovatel dlaždic, ze kterého kreslí MapLayer.
        /// </summary>
        public IMapProvider Provider
        {
            get { return provider; }
        }

        /// <summary>
        /// Natočení mapy ve stupních.
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set
            {
                // change is the step from the previous angle. Going from 30 to 45 degrees rotates
                // the centre by 15, and only while MapLayer is among the area's layers.
                double change = value - angle;
                angle = value;
                areaManager.MapLayer.Rotation = value;
                // místo uprostřed pohledu se otočí s mapou a zůstane uprostřed
                if (areaManager.Area.Layers.Contains(areaManager.MapLayer))
                    view.SetCenter(MathEx.RotatePointD(view.Center, change));
                OnPropertyChanged("Angle");
            }
        }

        /// <summary>
        /// Statistika stahování dlaždic.
        /// </summary>
        public UsageLogger Logger { get; private set; }

        public IEnumerable<ZoomLevel> ZoomLevels
        {
            // Returns an empty sequence rather than null when there is no provider.
            get { return provider == null ? Enumerable.Empty<ZoomLevel>() : provider.ZoomLevels; }
        }

        public ICommand AddSourceCommand { get; private set; }
        public ICommand RemoveSourceCommand { get; private set; }
        public ICommand ShowStatisticsCommand { get; private set; }

        /// <summary>
        /// Promítne GPS souřadnice do vnitřních souřadnic natočené mapy (opak MapLayer.GetGpsCoordinates).
        /// </summary>
        public Point? Project(GpsCoordinates coordinates)
        {
            // Without a provider, the NaN point sends the projection to the Mercator fallback
            // below; either result is then rotated by Angle.
            Point point = provider == null ? new Point(double.NaN, double.NaN) : provider.Projection.ToInternal(coordinates);
            // bez platného zdroje se promítá tilingem všech uživatelských zdrojů (sférický Mercator OSM)
            if (double.IsNaN(point.X) || double.IsNaN(point.Y))
                point = mercator.ToInternal(coordinates);
            return MathEx.RotatePointD(point, Angle);
        }

        /// <summary>
        /// Nastaví přiblížení, při kterém se dlaždice dané úrovně zobrazí ve své velikosti.
        /// </summary>
        public void SetZoomLevel(ZoomLevel zoomLevel)
        {
            if (provider == null)
                return;
            // The zoom is the ratio of a tile's DIP size to its internal size at that level. A 256
            // DIP tile covering 64 internal units gives 4 on each axis. Without a provider the
            // zoom is left unchanged.
            view.SetZoom(provider.TileDIPSize.Width / zoomLevel.InternalTileSize.Width, provider.TileDIPSize.Height / zoomLevel.InternalTileSize.Height);
        }

        private void SetProvider(IMapProvider value)
        {
            // The old provider is aborted before MapLayer receives the new one, which may be null.
            if (provider != null)
                provider.Abort();
            provider = value;
            areaManager.MapLayer.Map = value;
            OnPropertyChanged("Provider");
        }

        private void AddSource(object parameter)
        {
            // A new source starts as MercatorOSM with MaxZoom 18 and 256×256 tiles, and is
            // selected right after being added.
            var source = new CustomWebMapSource();
            source.Type = CustomWebMapType.MercatorOSM;
            source.MaxZoom = 18;
            source.TileDIPSizeSerializable = new Size(256, 256);
            Sources.Add(source);
            SelectedSource = source;
        }

        private void RemoveSource(object parameter)
        {
            // Removes the source passed as the command parameter, otherwise the selected one.
            // Removing the selected source makes Sources_CollectionChanged pick the first
            // remaining source, or null.
            var source = parameter as CustomWebMapSource ?? SelectedSource;
            if (source != null)
                Sources.Remove(source);
        }

        private void Sources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When nothing is selected, Contains(null) is false, so adding the first source
            // selects it; an empty list keeps assigning null.
            if (!Sources.Contains(SelectedSource))
                SelectedSource = Sources.FirstOrDefault();
        }

        private void SelectedSource_Changed(object sender, EventArgs e)
        {
            // Assigning the same source again rebuilds the provider so the edit takes effect, and
            // the setter re-subscribes it after unsubscribing.
            SelectedSource = selectedSource;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
