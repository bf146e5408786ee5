/*
 * A dialog that builds a new route from a list of waypoints shown as checkable items, all checked
 * at the start. Reordering and check-all or uncheck-all buttons change the list, and each of them
 * recomputes the total distance of the checked items in list order. The OK button copies the
 * checked waypoints, in their current order, into a new route with the next automatic colour. It
 * exposes that route as NewRoute and closes with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for CreateRouteWindow.xaml
	/// </summary>
	public partial class CreateRouteWindow : Window, INotifyPropertyChanged
	{
		string routeName;
		Distance totalDistance;
		ObservableCollection<CheckListItem<WaypointVM>> items;
		RouteVM newRoute;

		public CreateRouteWindow(string name, IEnumerable<WaypointVM> points)
		{
			InitializeComponent();

			RouteName = name;
			// Items must be filled before CalculateDistance runs, because that method walks the
			// items field.
			Items = new ObservableCollection<CheckListItem<WaypointVM>>(points.Select(p => new CheckListItem<WaypointVM>(p, true)));

			CalculateDistance();
		}

		/// <summary>
		/// Sums the gaps between consecutive checked items and skips unchecked ones. For example,
		/// with A checked, B unchecked and C checked, the total is the distance from A to C.
		/// Subtracting two positions gives a value that is added to the running Distance.
		/// </summary>
		void CalculateDistance()
		{
			Distance d = 0;
			CheckListItem<WaypointVM> prev = null;

			foreach(var item in items)
			{
				if(item.IsChecked)
				{
					if(prev != null)
						d = d + (prev.Object.Source.Position - item.Object.Source.Position);
					prev = item;
				}
			}

			TotalDistance = d;
		}

		public string RouteName
		{
			get { return routeName; }
			set
			{
				// Rejects null or empty names, including the name passed to the constructor.
				if (string.IsNullOrEmpty(value))
					throw new Exception("Empty name");
				routeName = value;
				OnPropertyChanged("RouteName");
			}
		}

		public Distance TotalDistance
		{
			get { return totalDistance; }
			private set
			{
				totalDistance	= value;
				OnPropertyChanged("TotalDistance");
			}
		}

		public ObservableCollection<CheckListItem<WaypointVM>> Items
		{
			get { return items; }
			set
			{
				items = value;
				OnPropertyChanged("Items");
			}
		}

		public RouteVM NewRoute
		{
			get { return newRoute; }
			set
			{
				newRoute = value;
				OnPropertyChanged("NewRoute");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		/// <summary>
		/// Each checked waypoint becomes a new RoutePointDefault carrying copies of its position,
		/// elevation and time, so the route gets its own point objects.
		/// </summary>
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			var newRoute = new RouteDefault();

			newRoute.Color = AutoColorSelector.GetNextColor();

			foreach (var item in items)
			{
				if (item.IsChecked)
					newRoute.Points.Add(new RoutePointDefault
					{
						Position = item.Object.Source.Position,
						Elevation = item.Object.Source.Elevation,
						Time = item.Object.Source.Time
					});
			}

			newRoute.Name = RouteName;

			NewRoute = new RouteVM(newRoute);
			DialogResult = true;
		}

		/// <summary>
		/// Move up runs a forward pass that swaps each selected item with an unselected
		/// predecessor. A selected block therefore moves as a whole: [A, B*, C*] becomes [B*, A,
		/// C*] at i=1, then [B*, C*, A] at i=2. An item already at the top, or behind another
		/// selected item, stays put.
		/// </summary>
		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			for(int i = 0; i < items.Count; i++)
			{
				var item = items[i];
				if(item.IsSelected && i != 0 && !items[i-1].IsSelected)
				{
					var t = items[i-1];
					items[i-1] = items[i];
					items[i] = t;

					items[i-1].IsSelected = true;
					items[i].IsSelected = false;
				}
			}

			CalculateDistance();
		}

		/// <summary>
		/// Move down mirrors move up with a backward pass, so a selected block moves down one place
		/// and a block at the end stays put.
		/// </summary>
		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				var item = items[i];
				if (item.IsSelected && i != items.Count - 1 && !items[i + 1].IsSelected)
				{
					var t = items[i + 1];
					items[i + 1] = items[i];
					items[i] = t;

					items[i + 1].IsSelected = true;
					items[i].IsSelected = false;
				}
			}

			CalculateDistance();
		}

		/// <summary>
		/// Checks every item, then recomputes the distance over the whole list.
		/// </summary>
		private void Button_Click_4(object sender, RoutedEventArgs e)
		{
			foreach(var item in items)
			{
				item.IsChecked = true;
			}

			CalculateDistance();
		}

		/// <summary>
		/// With nothing checked, CalculateDistance returns zero.
		/// </summary>
		private void Button_Click_5(object sender, RoutedEventArgs e)
		{
			foreach (var item in items)
			{
				item.IsChecked = false;
			}

			CalculateDistance();
		}
	}
}
