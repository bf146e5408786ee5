/*
 * Bundles the eight grid pens, four per axis, so Grid can pass a complete set to its visual in one
 * call.
 */
using System.Windows.Media;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class GridPens
    {
        public Pen XLarge { get; set; }
        public Pen XBig { get; set; }
        public Pen XMedium { get; set; }
        public Pen XSmall { get; set; }
        public Pen YLarge { get; set; }
        public Pen YBig { get; set; }
        public Pen YMedium { get; set; }
        public Pen YSmall { get; set; }
    }
}
