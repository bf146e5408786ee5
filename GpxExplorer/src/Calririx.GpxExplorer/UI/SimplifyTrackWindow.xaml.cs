/*
 * A dialog holding the options for simplifying a track: MaxDistance starts at Distance(10) and
 * KeepElevationLocalExtremes starts as true. It closes with DialogResult true only when the
 * distance box has no validation error.
 */
using System.Windows;
using System.Windows.Controls;
using Calririx.Common;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for SimplifyTrackWindow.xaml
	/// </summary>
	public partial class SimplifyTrackWindow : Window
	{
		public SimplifyTrackWindow()
		{
			MaxDistance = new Distance(10);
			KeepElevationLocalExtremes = true;
			InitializeComponent();
		}

		public Distance MaxDistance { get; set; }

		public bool KeepElevationLocalExtremes { get; set; }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			if (Validation.GetHasError(distanceTxb))
				return;

			DialogResult = true;
		}
	}
}
