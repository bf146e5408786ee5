/*
 * Keeps a set of graph series keyed by objects the caller supplies, and shows each one as a visual
 * inside one VisualHost. AddDataSerie, ChangeStyle and RemoveDataSerie change single series. The
 * internal Update and UpdateView store the current ViewInfoBase and pass it to every graph. Every
 * change ends with InvalidateVisual on the host so the layer repaints. The stored view is shared,
 * so a series added later is recalculated against whatever view the last Update or UpdateView
 * supplied.
 */
namespace Calririx.CoordinateSystem2D.Layers
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Obsluhuje grafy v rámci <see cref="GraphLayer"/>.
    /// </summary>
    public class GraphAdapterContext
    {
        /// <summary>
        /// Last view passed to Update or UpdateView. It is null until one of them runs, and until
        /// then it is handed as is to new or restyled graphs.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Logical order.")]
        private ViewInfoBase view;

        /// <summary>
        /// Gets vizuál vrstvy.
        /// </summary>
        public Calririx.Common.UI.VisualHost Visual
        {
            get { return this.host; }
        }

        /// <summary>
        /// Přidá do grafu novou serii dat.
        /// </summary>
        /// <param name="key">Klíč.</param>
        /// <param name="dataObject">Objekt data grafu, bude vracen v eventech.</param>
        /// <param name="data">Samotná data k vykreslení.</param>
        /// <param name="dataInfo">Informace o daném grafu.</param>
        /// <param name="style">Styl vykreslení grafu.</param>
        public void AddDataSerie(object key, object dataObject, IList<GraphPoint> data, GraphDataInfo dataInfo, GraphStyle style)
        {
            Graph graph;
            // Reusing an existing key replaces the data, info and style of that graph in place, so
            // its visual is added to the host only once.
            if (this.graphs.ContainsKey(key))
                graph = this.graphs[key];
            else
            {
                graph = new Graph();
                this.graphs.Add(key, graph);
                this.host.Visuals.Add(graph.Visual);
            }

            graph.SetPoints(data);
            graph.DataObject = dataObject;
            graph.DataInfo = dataInfo;
            graph.Style = style;
            graph.Recalculate(this.view);
            graph.RefreshView(this.view);

            this.host.InvalidateVisual();
        }

        /// <summary>
        /// Změní vzhled grafu bez potřeby jeho opětovného načtení.
        /// </summary>
        /// <param name="key">Klíč.</param>
        /// <param name="style">Nový styl.</param>
        public void ChangeStyle(object key, GraphStyle style)
        {
            // An unknown key is ignored here, whereas RemoveDataSerie throws KeyNotFoundException
            // from the dictionary indexer.
            if (this.graphs.ContainsKey(key))
            {
                var graph = this.graphs[key];
                graph.Style = style;
                graph.Recalculate(this.view);
                graph.RefreshView(this.view);
                this.host.InvalidateVisual();
            }
        }

        /// <summary>
        /// Odstraní daný graf.
        /// </summary>
        /// <param name="key">Klíč.</param>
        public void RemoveDataSerie(object key)
        {
            var graph = this.graphs[key];
            this.host.Visuals.Remove(graph.Visual);
            this.graphs.Remove(key);

            this.host.InvalidateVisual();
        }

        /// <summary>
        /// Stores the new view and then calls only RefreshView on each graph, without the
        /// Recalculate step that Update performs first.
        /// </summary>
        internal void UpdateView(ViewInfoBase view)
        {
            this.view = view;
            foreach (var pair in this.graphs)
                pair.Value.RefreshView(view);

            this.host.InvalidateVisual();
        }

        internal void Update(ViewInfoBase view)
        {
            this.view = view;
            foreach (var pair in this.graphs)
            {
                pair.Value.Recalculate(view);
                pair.Value.RefreshView(view);
            }

            this.host.InvalidateVisual();
        }

        /// <summary>
        /// Lazy: graphs are queried only while the result is enumerated, and adding or removing a
        /// serie during that time makes the dictionary enumerator throw. Graphs that return null
        /// are skipped.
        /// </summary>
        internal IEnumerable<GraphNearestPoint> GetNearestPoints(Point relativePosition)
        {
            foreach (var grp in this.graphs)
            {
                GraphNearestPoint nearestPoint = grp.Value.GetNearestPoint(relativePosition);
                if (nearestPoint != null)
                    yield return nearestPoint;
            }
        }

        private Calririx.Common.UI.VisualHost host = new Calririx.Common.UI.VisualHost();
        /// <summary>
        /// Keys are compared by their Equals and GetHashCode, and the host holds one visual for
        /// each entry here.
        /// </summary>
        private Dictionary<object, Graph> graphs = new Dictionary<object, Graph>();
    }
}
