/*
 * A test IPhoto. Each new instance takes the next value of a static counter, sits at (2n, 2n), and
 * every tenth instance is rotated 90 degrees clockwise. The thumbnail and the full image load the
 * same numbered file, cycling through 200 numbers.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class TestPhoto : IPhoto, INotifyPropertyChanged
    {
        /// <summary>
        /// The counter is shared by all instances, while currentI keeps this instance's own value.
        /// Example: the 205th instance sits at (410,410) and uses number 5.
        /// </summary>
        static int i;
        int currentI;

        public TestPhoto()
        {
            i++;
            currentI = i;
            Position = new Point(i*2, i*2);
            if ((i%10) == 0)
            {
                Orientation = PhotoOrientation.Clockwise90;
            }
        }

        public ImageSource Thumbnail
        {
            get 
            {
                // A new BitmapImage is created on every read. The number is currentI modulo 200,
                // so the 200th instance uses 0.
                return new BitmapImage(new Uri("file://c:/test/Nums/" +(currentI % 200) + ".png"));
            }
        }

        public Point Position
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ImageSource PhotoFull
        {
            get { return this.Thumbnail; }
        }

        public PhotoOrientation Orientation
        {
            get;
            set;
        }


        /// <summary>
        /// Always true, so this source never asks for its photo to be hidden.
        /// </summary>
        public bool IsVisible { get { return true; } }
    }
}
