/*
 * Fills the adapter context with 100 generated points at (i + 10, i) for i from 0 to 99; SetData
 * ignores whatever it receives.
 */
using System.Windows;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class TestPointsAdapter : PointsDataAdapter
    {
        PointsAdapterContext context;
        public override void Initialize(PointsAdapterContext context)
        {
            this.context = context;
            for (int i = 0; i < 100; i++)
            {
                context.AddPoint(i, "Bod " + i, new Point(i + 10, i), i);
            }
        }
        public override void SetData(object data)
        {
        }
    }
}
