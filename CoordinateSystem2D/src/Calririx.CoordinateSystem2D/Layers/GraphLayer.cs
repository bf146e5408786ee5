/*
 * A layer that draws graphs by handing its data to a GraphDataAdapter, which works through a
 * GraphAdapterContext whose Visual becomes the layer's Content. Replacing the adapter destroys the
 * old one, builds a fresh context and gives the new adapter that context and the current
 * DataSource. A new DataSource alone is sent again to the current adapter. View changes from
 * LayerBase are passed to the context. For info and menu popups, the context's nearest points to
 * the cursor become templated content tagged with attached point values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Calririx.CoordinateSystem2D.Layers
{
	public class GraphLayer : LayerBase
	{
		#region Constructor

		public GraphLayer()
		{
			// A context is created even with no adapter, so Content always holds a context visual.
			this.CreateNewContext();
		}

		#endregion

		#region Properties

		public GraphDataAdapter DataAdapter
		{
			get { return (GraphDataAdapter)GetValue(DataAdapterProperty); }
			set { SetValue(DataAdapterProperty, value); }
		}

		/// <summary>
		/// The layer never inspects this value; it only passes it to the adapter's SetData.
		/// </summary>
		public object DataSource
		{
			get { return GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Used with GraphInfoTemplateSelector when the info popup opens; with no change callback,
		/// a new template shows at the next opening.
		/// </summary>
		public DataTemplate GraphInfoTemplate
		{
			get { return (DataTemplate)GetValue(GraphInfoTemplateProperty); }
			set { SetValue(GraphInfoTemplateProperty, value); }
		}

		public DataTemplate GraphMenuTemplate
		{
			get { return (DataTemplate)GetValue(GraphMenuTemplateProperty); }
			set { SetValue(GraphMenuTemplateProperty, value); }
		}

		public DataTemplateSelector GraphInfoTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(GraphInfoTemplateSelectorProperty); }
			set { SetValue(GraphInfoTemplateSelectorProperty, value); }
		}

		public DataTemplateSelector GraphMenuTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(GraphMenuTemplateSelectorProperty); }
			set { SetValue(GraphMenuTemplateSelectorProperty, value); }
		}

		#endregion

		#region Dependency properties

		public static readonly DependencyProperty DataAdapterProperty =
			DependencyProperty.Register(
				"DataAdapter",
				typeof(GraphDataAdapter),
				typeof(GraphLayer),
				new UIPropertyMetadata(
					null,
					new PropertyChangedCallback(AdapterChanged))
					);

		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register(
				"DataSource",
				typeof(object),
				typeof(GraphLayer),
				new UIPropertyMetadata(
					null,
					new PropertyChangedCallback(DataChanged))
					);	
	
		public static readonly DependencyProperty GraphInfoTemplateProperty =
			DependencyProperty.Register(
				"GraphInfoTemplate",
				typeof(DataTemplate),
				typeof(GraphLayer),
				new UIPropertyMetadata(
					null,
					null)
					);

		public static readonly DependencyProperty GraphMenuTemplateProperty =
			DependencyProperty.Register(
				"GraphMenuTemplate",
				typeof(DataTemplate),
				typeof(GraphLayer),
				new UIPropertyMetadata(
					null,
					null)
					);
	
		public static readonly DependencyProperty GraphInfoTemplateSelectorProperty =
			DependencyProperty.Register(
				"GraphInfoTemplateSelector",
				typeof(DataTemplateSelector),
				typeof(GraphLayer),
				new UIPropertyMetadata(
					null,
					null)
					);	
	
		public static readonly DependencyProperty GraphMenuTemplateSelectorProperty =
			DependencyProperty.Register(
				"GraphMenuTemplateSelector",
				typeof(DataTemplateSelector),
				typeof(GraphLayer),
				new UIPropertyMetadata(
					null,
					null)
					);

		/// <summary>
		/// NearestPoint and ZValue inherit down the element tree, so elements inside generated
		/// popup content can read them. PreviousPoint and Parameter do not inherit and stay on the
		/// element that ContentDecorator sets.
		/// </summary>
		public static readonly DependencyProperty NearestPointProperty =
		DependencyProperty.RegisterAttached(
			"NearestPoint",
			typeof(GraphPoint),
			typeof(GraphLayer),
			new FrameworkPropertyMetadata(
				new GraphPoint(),
				FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty ZValueProperty =
		DependencyProperty.RegisterAttached(
			"ZValue",
			typeof(ZValue),
			typeof(GraphLayer),
			new FrameworkPropertyMetadata(
				new ZValue(),
				FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty PreviousPointProperty =
		DependencyProperty.RegisterAttached(
			"PreviousPoint",
			typeof(GraphPoint),
			typeof(GraphLayer),
			new UIPropertyMetadata());

		public static readonly DependencyProperty ParameterProperty =
		DependencyProperty.RegisterAttached(
			"Parameter",
			typeof(double),
			typeof(GraphLayer),
			new UIPropertyMetadata());

		#endregion

		#region Events

		/// <summary>
		/// The order matters. The old adapter is destroyed first, then a new context replaces
		/// Content. The new adapter gets Initialize before SetData, so it already holds the context
		/// when data arrives. When the new value is null, the layer is left with a fresh context
		/// and no adapter.
		/// </summary>
		private static void AdapterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			GraphDataAdapter oldValue = e.OldValue as GraphDataAdapter;
			if (oldValue != null)
			{
				oldValue.Destroy();
			}

			GraphLayer graphLayer = (GraphLayer)sender;

			graphLayer.CreateNewContext();

			if (graphLayer.DataAdapter != null)
			{
				graphLayer.DataAdapter.Initialize(graphLayer.adapterContext);
				graphLayer.DataAdapter.SetData(graphLayer.DataSource);
			}
		}

		/// <summary>
		/// Replaced on every adapter change, so an adapter never inherits its predecessor's
		/// context.
		/// </summary>
		private GraphAdapterContext adapterContext;

		private void CreateNewContext()
		{
			adapterContext = new GraphAdapterContext();
			// Gives the new context the layer's current view at once, rather than waiting for the
			// next view update.
			adapterContext.UpdateView(this.view);
			this.Content = adapterContext.Visual;
		}

		/// <summary>
		/// With no adapter, the value stays in the property and is sent once an adapter is set,
		/// because AdapterChanged also passes DataSource.
		/// </summary>
		private static void DataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			GraphLayer graphLayer = (GraphLayer)sender;

			if (graphLayer.DataAdapter != null)
			{
				graphLayer.DataAdapter.SetData(graphLayer.DataSource);
			}
		}

		/// <summary>
		/// ViewUpdated reaches the context through UpdateView, the same call CreateNewContext
		/// makes, while view replacement and transformation changes go through Update.
		/// </summary>
		protected override void ViewUpdated()
		{
			this.adapterContext.UpdateView(this.view);
		}

		protected override void ViewChanged(ViewInfoBase oldValue, ViewInfoBase viewInfoBase)
		{
			this.adapterContext.Update(this.view);
		}

		protected override void TransformationChanged()
		{
			this.adapterContext.Update(this.view);
		}

		/// <summary>
		/// Asks the context for the nearest points at the cursor's relative position. It builds
		/// InfoContent from the info template or selector, each point's GraphDataObject as the
		/// data, and ContentDecorator to attach point values.
		/// </summary>
		protected override void InfoPopupOpening(object sender, OpenPopupEventArgs e)
		{
			IEnumerable<GraphNearestPoint> points = this.adapterContext.GetNearestPoints(e.RelativePosition);

			this.InfoContent = LayerHelper.CreateContent<GraphNearestPoint>(
				this.GraphInfoTemplate,
				this.GraphInfoTemplateSelector,
				points,
				p => p.GraphDataObject,
				this.ContentDecorator);
		}

		/// <summary>
		/// Works like the info popup but uses the menu template and selector, so the result becomes
		/// MenuContent.
		/// </summary>
		protected override void MenuOpening(object sender, OpenPopupEventArgs e)
		{
			IEnumerable<GraphNearestPoint> points = this.adapterContext.GetNearestPoints(e.RelativePosition);

			this.MenuContent = LayerHelper.CreateContent<GraphNearestPoint>(
				this.GraphMenuTemplate,
				this.GraphMenuTemplateSelector,
				points,
				p => p.GraphDataObject,
				this.ContentDecorator);
		}

		/// <summary>
		/// Puts the Z value, the nearest and previous graph points and the nearest point's
		/// Parameter on a generated element, so templates can bind to the GraphLayer attached
		/// properties.
		/// </summary>
		private void ContentDecorator(UIElement element, GraphNearestPoint graphPoint)
		{
			SetZValue(element, graphPoint.Z);
			SetNearestPoint(element, graphPoint.NearestGraphPoint);
			SetPreviousPoint(element, graphPoint.PreviousGraphPoint);
			SetParameter(element, graphPoint.NearestPoint.Parameter);
		}

		/// <summary>
		/// Accessors for the attached properties; within this layer, ContentDecorator is what
		/// writes them.
		/// </summary>
		public static GraphPoint GetNearestPoint(DependencyObject obj)
		{
			return (GraphPoint)obj.GetValue(NearestPointProperty);
		}

		public static void SetNearestPoint(DependencyObject obj, GraphPoint value)
		{
			obj.SetValue(NearestPointProperty, value);
		}
		
		public static ZValue GetZValue(DependencyObject obj)
		{
			return (ZValue)obj.GetValue(ZValueProperty);
		}

		public static void SetZValue(DependencyObject obj, ZValue value)
		{
			obj.SetValue(ZValueProperty, value);
		}
		
		public static GraphPoint GetPreviousPoint(DependencyObject obj)
		{
			return (GraphPoint)obj.GetValue(PreviousPointProperty);
		}

		public static void SetPreviousPoint(DependencyObject obj, GraphPoint value)
		{
			obj.SetValue(PreviousPointProperty, value);
		}

		public static double GetParameter(DependencyObject obj)
		{
			return (double)obj.GetValue(ParameterProperty);
		}

		public static void SetParameter(DependencyObject obj, double value)
		{
			obj.SetValue(ParameterProperty, value);
		}

		#endregion
	}
}
