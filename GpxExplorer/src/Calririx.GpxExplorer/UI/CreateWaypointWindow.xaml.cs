/*
 * A dialog for a new waypoint's name and position. On confirm it builds a WaypointDefault, wraps
 * it in a WaypointVM exposed as NewWaypoint, and closes with DialogResult true. The other button
 * closes with false and leaves NewWaypoint null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Calririx.Common;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for CreateWaypointWindow.xaml
	/// </summary>
	public partial class CreateWaypointWindow : Window
	{
		string waypointName;

		public CreateWaypointWindow(string name, GpsCoordinates position)
		{
			// The WaypointName setter throws on a null or empty name, so the constructor fails for
			// such input.
			WaypointName = name;
			Position = position;
			InitializeComponent();
		}

		public string WaypointName
		{
			get { return waypointName; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new Exception("Empty name");
				waypointName = value;
			}
		}

		public GpsCoordinates Position { get; set; }

		public WaypointVM NewWaypoint { get; private set; }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// Returns without closing while either text box has a validation error, so a rejected
			// name or position is not used.
			if (Validation.GetHasError(nameTxb) || Validation.GetHasError(positionTxb))
				return;

			var waypoint = new WaypointDefault();
			waypoint.Position = Position;
			waypoint.Name = WaypointName;

			NewWaypoint = new WaypointVM(waypoint);
			DialogResult = true;
		}
	}
}
