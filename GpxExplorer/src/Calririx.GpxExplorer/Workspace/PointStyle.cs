/*
 * A bindable style for point labels with a font size, 9 by default, and a color, black by default;
 * each setter raises PropertyChanged even when the value is unchanged.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Calririx.CoordinateSystem2D;
using Calririx.CoordinateSystem2D.Layers;

namespace Calririx.GpxExplorer.Workspace
{
    public class PointStyle : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private double fontSize = 9;

        public double FontSize
        {
            get { return fontSize; }
            set { fontSize = value; OnPropertyChanged("FontSize"); }
        }

        private Color color = Brushes.Black.Color;
        public Color Color
        {
            get { return color; }
            set { color = value; OnPropertyChanged("Color"); }
        }
    }
}
