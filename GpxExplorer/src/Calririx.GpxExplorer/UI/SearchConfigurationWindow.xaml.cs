/*
 * A dialog that edits the search settings. editor1 holds the waypoint limits and the gap flag, and
 * editor2 holds the photo ones; both are loaded from the service's current configuration. OK
 * builds a complete new configuration from the two editors and assigns it to the service. Cancel
 * leaves the service untouched.
 */
using System.Windows;
using System.Windows.Controls;
using Calririx.Common;
using Calririx.CoordinateSystem2D;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for SearchConfigurationWindow.xaml
	/// </summary>
	public partial class SearchConfigurationWindow : Window
	{
		SearchService service;

		public SearchConfigurationWindow(SearchService service)
		{
			this.service = service;
			InitializeComponent();

			editor1.Limit = service.Configuration.MaxWaypointDistance;
			editor1.SearchAgainLimit = service.Configuration.SearchAgainWaypointDistance;
			editor1.SearchInGaps = service.Configuration.SearchWaypointsInPathGaps;

			editor2.Limit = service.Configuration.MaxPhotoDistance;
			editor2.SearchAgainLimit = service.Configuration.SearchAgainPhotoDistance;
			editor2.SearchInGaps = service.Configuration.SearchPhotosInPathGaps;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// If either editor reports a binding validation error, the dialog stays open and
			// nothing is saved.
			if(Validation.GetHasError(editor1))
				return;
			if(Validation.GetHasError(editor2))
				return;

			// A fresh object is assigned as a whole, so the service's Configuration setter
			// receives it and the previous object is not modified.
			var newConfig = new SearchConfiguration();

			newConfig.MaxWaypointDistance = editor1.Limit;
			newConfig.SearchAgainWaypointDistance = editor1.SearchAgainLimit;
			newConfig.SearchWaypointsInPathGaps = editor1.SearchInGaps;

			newConfig.MaxPhotoDistance = editor2.Limit;
			newConfig.SearchAgainPhotoDistance = editor2.SearchAgainLimit;
			newConfig.SearchPhotosInPathGaps = editor2.SearchInGaps;

			service.Configuration = newConfig;

			DialogResult = true;
		}
	}
}
