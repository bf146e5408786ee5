/*
 * Contract for a photo on the plane: thumbnail, full image, position, orientation and visibility.
 * PhotoInternal turns the three rotated orientations into 90, 180 or 270 degrees.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
namespace Calririx.CoordinateSystem2D.Layers
{
    public enum PhotoOrientation
    {
        Unknown = 0,
        None = 1,
        Clockwise90 = 6,
        Degrees180 = 3,
        Clockwise270 = 8
    }
    public interface IPhoto : INotifyPropertyChanged
    {
        ImageSource Thumbnail { get; }
        ImageSource PhotoFull { get; }
        Point Position { get; }
        PhotoOrientation Orientation { get; }
        bool IsVisible { get; }
    }
}
