/*
 * Adapters that feed series data into a graph layer. The layer passes a context through
 * Initialize, and the generic adapter keeps it and forwards each add, style-change and remove
 * call, keyed by an object, to that context. Initialize must come before those calls.
 */
using Calririx.Common;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Calririx.Common.Extensions;

namespace Calririx.CoordinateSystem2D.Layers
{
	public abstract class GraphDataAdapter
	{
        public abstract void Initialize(GraphAdapterContext context);

        public abstract void SetData(object data);

        public virtual void Destroy()
        {
        }
    }

    public class GenericGraphDataAdapter : GraphDataAdapter
	{
        private GraphAdapterContext context;

		
		#region implemented abstract members of DataAdapter

        public override void Initialize(GraphAdapterContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Does nothing here; data arrives through the keyed series methods below.
        /// </summary>
        public override void SetData(object data)
        {
        }

        #endregion

        public void AddDataSerie(object key, object dataObject, IList<GraphPoint> data, GraphDataInfo dataInfo, GraphStyle style)
        {
            context.AddDataSerie(key, dataObject, data, dataInfo, style);
        }

        public void ChangeStyle(object key, GraphStyle style)
        {
            context.ChangeStyle(key, style);
        }

        public void RemoveDataSerie(object key)
        {
            context.RemoveDataSerie(key);
        }
    }
}
