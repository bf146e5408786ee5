/*
 * A window that shows a waypoint's name and its geocache's name in the header, and renders the
 * geocache's short and long HTML in two browser controls; the waypoint's Source.Geocache must not
 * be null, as the constructor reads it directly.
 */
using System.Windows;
using System.Windows.Controls;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for GeocacheDetailWindow.xaml
	/// </summary>
	public partial class GeocacheDetailWindow : Window
	{
		public GeocacheDetailWindow(WaypointVM wpt)
		{
			this.InitializeComponent();
            this.header.Text = wpt.Source.Name + "\n"+ wpt.Source.Geocache.Name;
            string hshort = wpt.Source.Geocache.HtmlShort;
            string hlong = wpt.Source.Geocache.HtmlBody;

            // Null or empty HTML is replaced with placeholder text, so each control always gets a
            // string to display.
            if (string.IsNullOrEmpty(hshort))
                hshort = "-empty-";

            if (string.IsNullOrEmpty(hlong))
                hlong = "-empty-";

            this.@short.NavigateToString(hshort);
            this.@long.NavigateToString(hlong);
		}
	}
}
