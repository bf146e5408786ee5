/*
 * A dialog defining a search around a position. On confirm it adds a SearchPositionRequest to the
 * SearchService given to the constructor, using the editor's limits and the picked color, and
 * closes with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calririx.Common;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for SearchPositionWindow.xaml
	/// </summary>
	public partial class SearchPositionWindow : Window
	{
		private SearchService service;

		public SearchPositionWindow(SearchService service)
		{
			InitializeComponent();
			this.service = service;
		}

		public GpsCoordinates Position { get; set; }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// Stays open while the position box or the editor's limits fail validation, so no
			// request is added with rejected input.
			if (Validation.GetHasError(positionTxb) || editor.LimitValidationFailed)
				return;

			service.SearchedItems.Add(new SearchPositionRequest()
			{
				Position = Position,
				MaxDistance = editor.Limit,
				ShowAgainDistance = editor.SearchAgainLimit,
				SearchInGaps = editor.SearchInGaps,
				Color1 = colorPicker.Color,
				Color2 = Colors.Black,
			});

			DialogResult = true;
		}
	}
}
