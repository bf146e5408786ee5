/*
 * Supplies fixed sample data. Initialize builds 10,000 points with x stepping by 50 from -100, and
 * with y and z alternating between 20 and 0 and 120 and 1. Each point carries its index as data,
 * and the points are registered as one series with a red-to-blue gradient style. SetData ignores
 * its input.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class TestGraphAdapter : GraphDataAdapter
    {
        public override void Initialize(GraphAdapterContext context)
        {
            var points = new List<GraphPoint>();
            for (int i = 0; i < 10000; i++)
            {
                var graphPoint = new Point3D(i * 50 -100, 100*(i % 2) + 20, i % 2);
                points.Add(new GraphPoint {
                        Pos = graphPoint,
                        DataObject = i
                });
            }
            context.AddDataSerie("1", "1", points, new GraphDataInfo(0, 100, null), new GraphStyle {
                 Thickness = 1,
                 HighColor = Colors.Red,
                 LowColor = Colors.Blue,
                 UseGradient = true,
                 Highlight = false
            });
        }

        public override void SetData(object data)
        {
        }
    }
}
