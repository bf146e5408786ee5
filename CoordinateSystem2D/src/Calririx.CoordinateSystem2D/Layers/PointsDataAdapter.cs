/*
 * Adapters that feed individual points into a points layer. Initialize hands over the context, and
 * the generic adapter forwards each add, move and delete, keyed by an object, to that context, so
 * Initialize must come first.
 */
using Calririx.Common;
using System.Windows;
using System.Windows.Media.Media3D;
using Calririx.Common.Extensions;

namespace Calririx.CoordinateSystem2D.Layers
{
	public abstract class PointsDataAdapter
	{
        public abstract void Initialize(PointsAdapterContext context);

        public abstract void SetData(object data);

        public virtual void Destroy()
        {
        }
    }

    public class GenericPointsDataAdapter : PointsDataAdapter
    {
        private PointsAdapterContext context;

		
		#region implemented abstract members of DataAdapter

        public override void Initialize(PointsAdapterContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Does nothing here; points arrive through the keyed methods below.
        /// </summary>
        public override void SetData(object data)
        {
        }

        #endregion

        public void DeletePoint(object key)
        {
            context.DeletePoint(key);
        }

        public void SetPosition(object key, Point position)
        {
            context.SetPosition(key, position);
        }

        public void AddPoint(object key, object data, Point position, object customStyle)
        {
            context.AddPoint(key, data, position, customStyle);
        }
    }
}
