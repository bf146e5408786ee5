/*
 * Chart layer that shows points supplied by a PointsDataAdapter from its DataSource, drawn through
 * a PointsAdapterContext on a canvas that is the layer's Content. Assigning an adapter destroys
 * the old one and builds a new canvas and context. It then initialises the new adapter with that
 * context and hands it the current DataSource; later DataSource changes go to SetData. View and
 * transformation notifications from LayerBase are passed on to the context, and template changes
 * make it rebuild the elements. The popup and context menu show content for the points near the
 * cursor, and the inheritable CustomStyle attached property carries each point's style onto the
 * elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace Calririx.CoordinateSystem2D.Layers
{
	public class PointsLayer : LayerBase
	{
		public PointsLayer()
		{
			// Creating a context at construction gives the template and data callbacks a context
			// to use before any adapter is set.
			CreateNewContext();
		}

		private PointsAdapterContext adapterContext;

		/// <summary>
		/// Replaces Content with a new empty canvas, so elements from the previous context leave
		/// the visual tree; the new context takes the current templates and view.
		/// </summary>
		private void CreateNewContext()
		{
			var canvas = new Common.UI.Canvas();
			Content = canvas;
			adapterContext = new PointsAdapterContext(canvas, PointTemplate, PointTemplateSelector);
			adapterContext.UpdateView(view);
		}

		/// <summary>
		/// Re-places all elements using the layer's current view.
		/// </summary>
		protected override void ViewUpdated()
		{
			adapterContext.UpdateView(this.view);
		}

		/// <summary>
		/// This and TransformationChanged only recompute transformed coordinates; elements move
		/// only when ViewUpdated calls UpdateView.
		/// </summary>
		protected override void ViewChanged(ViewInfoBase oldValue, ViewInfoBase viewInfoBase)
		{
			adapterContext.Recalculate(view);
		}

		protected override void TransformationChanged()
		{
			adapterContext.Recalculate(view);
		}
		
		/// <summary>
		/// Builds popup content for the points within the hit-test radius, nearest first. Each
		/// point's DataObject serves as the data, and a callback copies the point's CustomStyle
		/// onto the created element. The info templates have no change callbacks, so they are read
		/// anew at each opening.
		/// </summary>
		protected override void InfoPopupOpening (object sender, OpenPopupEventArgs e)
		{
			InfoContent = LayerHelper.CreateContent<PointInfo>(PointInfoTemplate,
			                                        PointInfoTemplateSelector, 
			                                        adapterContext.GetNearPoints(e.RelativePosition),
                                                    point => point.DataObject,
			                                        (element, data) => SetCustomStyle(element, data.CustomStyle));
		}

		/// <summary>
		/// Same construction as the info popup, using the context-menu templates.
		/// </summary>
		protected override void MenuOpening (object sender, OpenPopupEventArgs e)
		{
			MenuContent = LayerHelper.CreateContent<PointInfo>(PointContextMenuTemplate,
			                                        PointContextMenuTemplateSelector, 
			                                        adapterContext.GetNearPoints(e.RelativePosition),
                                                    point => point.DataObject,
			                                        (element, data) => SetCustomStyle(element, data.CustomStyle));
		}
		
		#region PointsDataAdapter

		public static readonly DependencyProperty DataAdapterProperty =
			DependencyProperty.Register("DataAdapter", typeof(PointsDataAdapter), typeof(PointsLayer),
		                            new UIPropertyMetadata(null, AdapterChanged));

		public PointsDataAdapter DataAdapter {
			get { return (PointsDataAdapter)GetValue(DataAdapterProperty); }
			set { SetValue(DataAdapterProperty, value); }
		}

		/// <summary>
		/// The old adapter is destroyed before a new context replaces the canvas. Initialize runs
		/// before SetData, so the adapter holds the new context before it receives data. A null new
		/// adapter leaves an empty canvas.
		/// </summary>
		private static void AdapterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var oldAdapter = e.OldValue as PointsDataAdapter;
			if (oldAdapter != null) {
				oldAdapter.Destroy();
			}
			
			var self = (PointsLayer)sender;
			self.CreateNewContext();
			var newAdapter = self.DataAdapter;
			if (newAdapter != null) {
				newAdapter.Initialize(self.adapterContext);
				newAdapter.SetData(self.DataSource);
			}
		}
		#endregion
		
		#region DataSource
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource", typeof(object), typeof(PointsLayer),
		                            new UIPropertyMetadata(null, DataChanged));
		
		/// <summary>
		/// With no adapter the value is only stored; AdapterChanged passes it on once an adapter is
		/// assigned.
		/// </summary>
		private static void DataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var self = (PointsLayer)sender;
			if (self.DataAdapter != null) {
				self.DataAdapter.SetData(self.DataSource);
			}
		}
		
		public object DataSource {
			get { return GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}
		#endregion

		#region PointTemplate
		public static readonly DependencyProperty PointTemplateProperty =
			DependencyProperty.Register("PointTemplate", typeof(DataTemplate), typeof(PointsLayer),
		                            new UIPropertyMetadata(null, TemplateChanged));
		
		public DataTemplate PointTemplate {
			get { return (DataTemplate)GetValue(PointTemplateProperty); }
			set { SetValue(PointTemplateProperty, value); }
		}
		
		public static readonly DependencyProperty PointTemplateSelectorProperty =
			DependencyProperty.Register("PointTemplateSelector", typeof(DataTemplateSelector), typeof(PointsLayer),
		                            new UIPropertyMetadata(null, TemplateChanged));

		/// <summary>
		/// Shared by both template properties: the context always gets both current values and
		/// prefers the template over the selector.
		/// </summary>
		private static void TemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var self = (PointsLayer)sender;
			self.adapterContext.SetTemplate(self.PointTemplate, self.PointTemplateSelector);
		}
		
		public DataTemplateSelector PointTemplateSelector {
			get { return (DataTemplateSelector)GetValue(PointTemplateSelectorProperty); }
			set { SetValue(PointTemplateSelectorProperty, value); }
		}
		#endregion

		#region Info
		public static readonly DependencyProperty PointInfoTemplateProperty =
			DependencyProperty.Register("PointInfoTemplate", typeof(DataTemplate), typeof(PointsLayer),
		                            new UIPropertyMetadata(null));

		public DataTemplate PointInfoTemplate {
			get { return (DataTemplate)GetValue(PointInfoTemplateProperty); }
			set { SetValue(PointInfoTemplateProperty, value); }
		}
		
		public static readonly DependencyProperty PointInfoTemplateSelectorProperty =
			DependencyProperty.Register("PointInfoTemplateSelector", typeof(DataTemplateSelector), typeof(PointsLayer),
		                            new UIPropertyMetadata(null));

		public DataTemplateSelector PointInfoTemplateSelector {
			get { return (DataTemplateSelector)GetValue(PointInfoTemplateSelectorProperty); }
			set { SetValue(PointInfoTemplateSelectorProperty, value); }
		}
		#endregion
		
		#region ContextMenu
		
		public static readonly DependencyProperty PointContextMenuTemplateProperty =
			DependencyProperty.Register("PointContextMenuTemplate", typeof(DataTemplate), typeof(PointsLayer),
		                            new UIPropertyMetadata(null));
		
		public DataTemplate PointContextMenuTemplate {
			get { return (DataTemplate)GetValue(PointContextMenuTemplateProperty); }
			set { SetValue(PointContextMenuTemplateProperty, value); }
		}

		public static readonly DependencyProperty PointContextMenuTemplateSelectorProperty =
			DependencyProperty.Register("PointContextMenuTemplateSelector", typeof(DataTemplateSelector), typeof(PointsLayer),
		                            new UIPropertyMetadata(null));
		
		public DataTemplateSelector PointContextMenuTemplateSelector {
			get { return (DataTemplateSelector)GetValue(PointContextMenuTemplateSelectorProperty); }
			set { SetValue(PointContextMenuTemplateSelectorProperty, value); }
		}

		#endregion
		
		#region CustomStyle

		/// <summary>
		/// Inherits lets a value set on a point's root element flow down to the elements inside its
		/// template.
		/// </summary>
		public static readonly DependencyProperty CustomStyleProperty =
			DependencyProperty.RegisterAttached("CustomStyle", typeof(object), typeof(PointsLayer),
		                            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
		
		public static object GetCustomStyle(DependencyObject obj)
		{
			return obj.GetValue(CustomStyleProperty);
		}
		
		/// <summary>
		/// PointsAdapterContext calls this for every point element it creates or updates.
		/// </summary>
		public static void SetCustomStyle(DependencyObject obj, object value)
		{
			obj.SetValue(CustomStyleProperty, value);
		}
		#endregion
	}
}
