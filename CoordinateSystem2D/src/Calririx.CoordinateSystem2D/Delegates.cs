/*
 * Delegate types for mouse-click callbacks and for the labels-generated event.
 */
namespace Calririx.CoordinateSystem2D
{
    public delegate void MouseClickHandler(System.Windows.Input.MouseButton button, System.Windows.Point point);
    public delegate void LabelsGeneratedHandler(object sender, LabelsGeneratedEventArgs e);
}
