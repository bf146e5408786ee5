/*
 * Immutable value holding a number, a relative value and a color; the constructor chains to this()
 * so the struct's auto-properties can be assigned.
 */
using System.Windows.Media;
namespace Calririx.CoordinateSystem2D.Layers
{
    public struct ZValue
    {
        public double Value { get; private set; }
        public double RelativeValue { get; private set; }
        public Color Color { get; private set; }
        public ZValue(double value, double relative, Color color)
            : this()
        {
            this.Value = value;
            this.RelativeValue = relative;
            this.Color = color;
        }
    }
}
