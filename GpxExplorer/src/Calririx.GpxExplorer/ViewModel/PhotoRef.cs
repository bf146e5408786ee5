/*
 * Wraps either a LocatedPhoto or a Photo, plus a fixed map position, as an IPhoto for display. Its
 * image, orientation and visibility properties read through to the underlying Photo at each
 * access. It listens weakly for changes to those four properties on the wrapped source and
 * re-raises them under the same names. Each constructor sets exactly one of the two source fields,
 * and every getter checks locatedPhoto first.
 */
using System;
using System.Windows.Shell;
using System.ComponentModel;
using Calririx.CoordinateSystem2D.Layers;
using System.Windows;
using Calririx.Common;
using System.Windows.Media;

namespace Calririx.GpxExplorer.ViewModel
{
    /// <summary>
    /// bere zdroj (Photo), ze kterého pracuje a pozici a umožňuje dynamické zobrazování
    /// </summary>
    public class PhotoRef : IPhoto, INotifyPropertyChanged
    {
        private LocatedPhoto locatedPhoto;
        private Photo photo;
        /// <summary>
        /// The event manager holds listeners only weakly. This field keeps the listener alive for
        /// as long as the PhotoRef lives, while the source does not keep the PhotoRef alive.
        /// </summary>
        private WeakEventListener listener;
        private Point position; 

        public PhotoRef(LocatedPhoto locatedPhoto, Point position)
        {
            AddHandlers(locatedPhoto);
            this.locatedPhoto = locatedPhoto;
            this.position = position;
        }

        public PhotoRef(Photo photo, Point position)
        {
            AddHandlers(photo);
            this.photo = photo;
            this.position = position;
        }

        private void AddHandlers(INotifyPropertyChanged source)
        {
            // For a LocatedPhoto, the listener subscribes to the LocatedPhoto's own notifications,
            // not to those of its inner Photo.
            listener = new WeakEventListener(SourcePropertyChanged);
            PropertyChangedEventManager.AddListener(source, listener, "Thumbnail");
            PropertyChangedEventManager.AddListener(source, listener, "PhotoFull");
            PropertyChangedEventManager.AddListener(source, listener, "Orientation");
            PropertyChangedEventManager.AddListener(source, listener, "IsVisible");
        }

        private bool SourcePropertyChanged(Type managerType, object sender, EventArgs e)
        {
            var pce = e as PropertyChangedEventArgs;
            OnPropertyChanged(pce.PropertyName);
            // Returning true tells the weak event manager that the event was handled. The property
            // name is forwarded unchanged, so bindings on PhotoRef see the same names as on the
            // source.
            return true;
        }

        public ImageSource Thumbnail { get { return locatedPhoto != null ? locatedPhoto.Photo.Thumbnail : photo.Thumbnail; } }
        public ImageSource PhotoFull { get { return locatedPhoto != null ? locatedPhoto.Photo.PhotoFull : photo.PhotoFull; } }
        /// <summary>
        /// The position is fixed at construction and never raises a change notification.
        /// </summary>
        public Point Position { get { return position; } }
        public PhotoOrientation Orientation { get { return locatedPhoto != null ? locatedPhoto.Photo.Orientation : photo.Orientation; } }
        public bool IsVisible { get { return locatedPhoto != null ? locatedPhoto.Photo.IsVisible : photo.IsVisible; } }

        // EVENTS
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
