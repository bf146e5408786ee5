/*
 * Contract for a layer in the coordinate area: its content, menu and info elements, opacity,
 * visibility, context setup and mouse-click handling, with change notification.
 */
using System.ComponentModel;
using System.Windows;

namespace Calririx.CoordinateSystem2D.Layers
{
    public interface ILayer : INotifyPropertyChanged
    {
        FrameworkElement Content { get; }
        FrameworkElement MenuContent { get; }
        FrameworkElement InfoContent { get; }
        void SetContext(LayerContext context, ViewInfoBase view);
        void MouseClick(MousePosition mousePosition);
        double Opacity { get; }
        bool Visible { get; }
    }
}
