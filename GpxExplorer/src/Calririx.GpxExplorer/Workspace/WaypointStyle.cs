/*
 * Style settings for drawing map points. WaypointStyle holds flags that choose which waypoint
 * details are shown, plus a pin color that defaults to red. SearchPointStyle has a single
 * description flag and defaults the inherited Color to Firebrick. Every setter stores the value
 * and raises PropertyChanged with the property's name, with no equality check, so assigning an
 * unchanged value still notifies listeners.
 */
using System.Windows.Media;
using System.ComponentModel;
using Calririx.GpxExplorer.ViewModel;
using Calririx.CoordinateSystem2D.Layers;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// The defaults show the name, elevation, time, GC type and GC name, and hide the comment,
    /// description, GC terrain, GC difficulty and GC size.
    /// </summary>
    public class WaypointStyle: PointStyle, INotifyPropertyChanged
    {
        private bool showName = true;
        public bool ShowName
        {
            get { return showName; }
            set 
            {
                showName = value;
                OnPropertyChanged("ShowName");
            }
        }

        private bool showComment = false;
        public bool ShowComment
        {
            get { return showComment; }
            set
            {
                showComment = value;
                OnPropertyChanged("ShowComment");
            }
        }

        private bool showDescription = false;
        public bool ShowDescription
        {
            get { return showDescription; }
            set
            {
                showDescription = value;
                OnPropertyChanged("ShowDescription");
            }
        }

        private bool showElevation = true;
        public bool ShowElevation
        {
            get { return showElevation; }
            set
            {
                showElevation = value;
                OnPropertyChanged("ShowElevation");
            }
        }

        private bool showTime = true;
        public bool ShowTime
        {
            get { return showTime; }
            set
            {
                showTime = value;
                OnPropertyChanged("ShowTime");
            }
        }

        private bool showGCType = true;
        public bool ShowGCType
        {
            get { return showGCType; }
            set
            {
                showGCType = value;
                OnPropertyChanged("ShowGCType");
            }
        }

        private bool showGCName = true;
        public bool ShowGCName
        {
            get { return showGCName; }
            set
            {
                showGCName = value;
                OnPropertyChanged("ShowGCName");
            }
        }

        private bool showGCTerrain = false;
        public bool ShowGCTerrain
        {
            get { return showGCTerrain; }
            set
            {
                showGCTerrain = value;
                OnPropertyChanged("ShowGCTerrain");
            }
        }

        private bool showGCDifficulty = false;
        public bool ShowGCDifficulty
        {
            get { return showGCDifficulty; }
            set
            {
                showGCDifficulty = value;
                OnPropertyChanged("ShowGCDifficulty");
            }
        }

        private bool showGCSize = false;
        public bool ShowGCSize
        {
            get { return showGCSize; }
            set
            {
                showGCSize = value;
                OnPropertyChanged("ShowGCSize");
            }
        }

        /// <summary>
        /// This field has no initializer; the constructor assigns the color.
        /// </summary>
        private Color pinColor;

        public Color PinColor
        {
            get { return pinColor; }
            set { pinColor = value;
                OnPropertyChanged("PinColor");
            }
        }

        public WaypointStyle()
        {
            // The value is assigned through the setter, so a PinColor notification is raised
            // during construction.
            PinColor = Colors.Red;
        }

    }

    /// <summary>
    /// A separate style for search points, holding only a description flag.
    /// </summary>
    public class SearchPointStyle: PointStyle, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to true, unlike WaypointStyle's description flag, which defaults to false.
        /// </summary>
        private bool showDescription = true;
        public bool ShowDescription
        {
            get { return showDescription; }
            set
            {
                showDescription = value;
                OnPropertyChanged("ShowDescription");
            }
        }

        public SearchPointStyle()
        {
            // Sets the color inherited from PointStyle.
            Color = Colors.Firebrick;
        }
    }
}
