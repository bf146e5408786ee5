/*
 * Enumerations for axis orientation, the label sizes used when drawing the grid, and view
 * animation modes.
 */
namespace Calririx.CoordinateSystem2D
{
    public enum AxisOrientation { Horizontal, Vertical }

    public enum LabelSize { Small, Medium, Big, Large }
    public enum ViewAnimationMode
    {
        Disabled,
        Enabled,
        LowPerformance
    }
}
