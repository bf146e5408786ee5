/*
 * Holds display settings for route points: it adds a pin colour and switches for showing point
 * numbers and distances to the shared point style. Each setter raises a change notification.
 */
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace Calririx.GpxExplorer.Workspace
{
	public class RoutePointStyle : PointStyle, INotifyPropertyChanged
	{
        private bool showNumber = true;
        private bool showDistance = false;
        private Color pinColor;

        public RoutePointStyle()
        {
            // Defaults give a dark blue point on a light blue pin, with numbers shown and
            // distances hidden.
            Color = Colors.DarkBlue;
            PinColor = Colors.LightBlue;
        }
        public bool ShowNumber
        {
            get { return showNumber; }
            set
            {
                showNumber = value;
                OnPropertyChanged("ShowNumber");
            }
        }
        public bool ShowDistance
        {
            get { return showDistance; }
            set
            {
                showDistance = value;
                OnPropertyChanged("ShowDistance");
            }
        }
        public Color PinColor
        {
            get { return pinColor; }
            set
            {
                pinColor = value;
                OnPropertyChanged("PinColor");
            }
        }

	}
}
