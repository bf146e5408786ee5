/*
 * Holds a graph's Z range from MinZ to MaxZ and an optional AxisOrientation, all set by the
 * constructor.
 */
namespace Calririx.CoordinateSystem2D.Layers
{
	public class GraphDataInfo
	{
		public GraphDataInfo(double minZ, double maxZ, AxisOrientation? constant)
		{
			this.MinZ = minZ;
			this.MaxZ = maxZ;
			this.Constant = constant;
		}

		public AxisOrientation? Constant { get; protected set; }
		public double MinZ { get; protected set; }
		public double MaxZ { get; protected set; }
	}
}
