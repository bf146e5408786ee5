/*
 * A window that shows one track point by making its view model the data context for the XAML
 * bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for TrackPointWindow.xaml
	/// </summary>
	public partial class TrackPointWindow : Window
	{
		public TrackPointWindow(TrackPointVM trackPoint)
		{
			InitializeComponent();
			DataContext = trackPoint;
		}
	}
}
