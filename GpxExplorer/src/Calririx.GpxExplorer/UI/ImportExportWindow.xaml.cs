/*
 * A dialog that lists waypoints, routes and tracks in a picker, each wrapped in a CheckListItem
 * that starts checked. After it closes with DialogResult true, the Selected properties return the
 * objects still checked, as new lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Calririx.Common;
using Calririx.GpxExplorer.Data.ImportExport;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for ImportExportWindow.xaml: the objects to import or export.
	/// </summary>
	public partial class ImportExportWindow : Window
	{
		/// <summary>
		/// Chains to the list constructor first, so InitializeComponent has already run and
		/// messageTxbl exists when the reader's message is assigned.
		/// </summary>
		public ImportExportWindow(DataReaderResult result)
			: this(result.Waypoints, result.Routes, result.Tracks)
		{
			messageTxbl.Text = result.Message;
		}

		public ImportExportWindow(IEnumerable<WaypointVM> waypoints, IEnumerable<RouteVM> routes, IEnumerable<TrackVM> tracks)
		{
			InitializeComponent();

			// ToList reads each input sequence once, so the picker holds fixed items and later
			// changes to the source sequences do not appear.
			picker.Waypoints = waypoints.Select(w => new CheckListItem<WaypointVM>(w, true)).ToList();
			picker.Routes = routes.Select(r => new CheckListItem<RouteVM>(r, true)).ToList();
			picker.Tracks = tracks.Select(t => new CheckListItem<TrackVM>(t, true)).ToList();
		}

		public IEnumerable<WaypointVM> SelectedWaypoints
		{
			// Rebuilt on every read from the current check states, so it reflects the picker at
			// that moment.
			get { return picker.Waypoints.Where(i => i.IsChecked).Select(i => i.Object).ToList(); }
		}

		public IEnumerable<RouteVM> SelectedRoutes
		{
			get { return picker.Routes.Where(i => i.IsChecked).Select(i => i.Object).ToList(); }
		}

		public IEnumerable<TrackVM> SelectedTracks
		{
			get { return picker.Tracks.Where(i => i.IsChecked).Select(i => i.Object).ToList(); }
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
