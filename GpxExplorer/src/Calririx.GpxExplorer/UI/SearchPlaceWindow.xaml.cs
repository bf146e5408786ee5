/*
 * A dialog defining a search for a named place. On confirm it adds a SearchPlaceRequest to the
 * workspace SearchService, carrying the name, the position, the editor's limits and gap option,
 * and the picked color with black as the second color. It then closes with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calririx.Common;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for SearchPlaceWindow.xaml: a named place searched at the given position.
	/// </summary>
	public partial class SearchPlaceWindow : Window
	{
		string placeName;

		public SearchPlaceWindow()
		{
			InitializeComponent();
		}

		public string PlaceName
		{
			get { return placeName; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new Exception("Empty name");
				placeName = value;
			}
		}

		public GpsCoordinates Position { get; set; }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// PlaceName stays null until a non-empty value is assigned, because its setter throws
			// on empty input. This check stops a request without a name.
			if (string.IsNullOrEmpty(PlaceName) || Validation.GetHasError(nameTxb) || Validation.GetHasError(positionTxb) || editor.LimitValidationFailed)
				return;

			App.Instance.Workspace.SearchService.SearchedItems.Add(new SearchPlaceRequest(PlaceName)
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
