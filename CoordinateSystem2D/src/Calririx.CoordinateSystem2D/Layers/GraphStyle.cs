/*
 * Holds settable drawing options for a graph line: gradient flag, colour pair, highlight flags,
 * thickness and simplify degree, with thickness defaulting to 3 and degree to 4.
 */
using System.Windows.Media;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class GraphStyle
    {
        public GraphStyle()
        {
            SimplifyDegree = 4;
            Thickness = 3;
        }
        public bool UseGradient { get; set; }
        public double Thickness { get; set; }
        public Color LowColor { get; set; }
        public Color HighColor { get; set; }
        public bool Highlight { get; set; }
        public bool HighlightByAnimation { get; set; }
        public double SimplifyDegree { get; set; }
    }
}
