/*
 * A user control that shows three check lists, for waypoints, routes and tracks, where each item
 * wraps a view model with an IsChecked flag. Assigning a list through its property replaces the
 * stored sequence and raises PropertyChanged so bindings reload. The button handlers walk the
 * stored sequences and set or clear IsChecked for every item. The geocache pair of handlers does
 * this only for waypoints whose source carries a geocache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using Calririx.GpxExplorer.ViewModel;
using Calririx.Common;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for GeoObjectsPicker.xaml
    /// </summary>
    public partial class GeoObjectsPicker : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Each list starts empty, so the handlers can run before any list is assigned; if a setter
        /// stores null, those handlers throw on enumeration.
        /// </summary>
        private IEnumerable<CheckListItem<WaypointVM>> waypoints = new List<CheckListItem<WaypointVM>>();
        private IEnumerable<CheckListItem<RouteVM>> routes = new List<CheckListItem<RouteVM>>();
        private IEnumerable<CheckListItem<TrackVM>> tracks = new List<CheckListItem<TrackVM>>();

        public GeoObjectsPicker()
        {
            InitializeComponent();
        }

        public IEnumerable<CheckListItem<WaypointVM>> Waypoints
        {
            // ToList builds a new list on every read, but it holds the same item objects, so a
            // check made through the returned list changes the stored items too; Routes, by
            // contrast, hands back the stored sequence itself.
            get { return waypoints.ToList(); }
            set { waypoints = value; OnPropertyChanged("Waypoints"); }
        }

        public IEnumerable<CheckListItem<RouteVM>> Routes
        {
            get { return routes; }
            set { routes = value; OnPropertyChanged("Routes"); }
        }

        public IEnumerable<CheckListItem<TrackVM>> Tracks
        {
            get { return tracks.ToList(); }
            set { tracks = value; OnPropertyChanged("Tracks"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when something has subscribed; the name passed must match the
        /// property name for bindings to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void wpAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var wpt in waypoints)
                wpt.IsChecked = true;
        }

        private void wpNothing_Click(object sender, RoutedEventArgs e)
        {
            foreach (var wpt in waypoints)
                wpt.IsChecked = false;
        }

        /// <summary>
        /// Only waypoints whose Source.Geocache is not null are checked; plain waypoints keep
        /// whatever state they had.
        /// </summary>
        private void gcAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var wpt in waypoints.Where(p => p.Object.Source.Geocache != null))
                wpt.IsChecked = true;
        }

        private void gcNothing_Click(object sender, RoutedEventArgs e)
        {
            foreach (var wpt in waypoints.Where(p => p.Object.Source.Geocache != null))
                wpt.IsChecked = false;
        }

        private void rAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var rte in routes)
                rte.IsChecked = true;
        }

        private void rNothing_Click(object sender, RoutedEventArgs e)
        {
            foreach (var rte in routes)
                rte.IsChecked = false;
        }

        private void tAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var trk in tracks)
                trk.IsChecked = true;
        }

        private void tNothing_Click(object sender, RoutedEventArgs e)
        {
            foreach (var trk in tracks)
                trk.IsChecked = false;
        }
    }
}
