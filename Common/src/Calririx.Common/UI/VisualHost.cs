/*
 * Hosts an observable collection of Visual objects as WPF visual children and lets subscribers
 * draw onto the element itself. The constructor stores the collection in a read-only dependency
 * property, so only this class can set it. It wires the collection's add and remove events to
 * AddVisualChild and RemoveVisualChild, keeping parent links in step with the list.
 * VisualChildrenCount and GetVisualChild read straight from that collection, so WPF sees children
 * in list order.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using Calririx.MVVM;
using System.Windows;

namespace Calririx.Common.UI
{
	public class VisualHost : FrameworkElement
	{
		private static readonly DependencyPropertyKey VisualsPropertyKey =
		   DependencyProperty.RegisterReadOnly("Visuals", typeof(ObservableCollectionEx<Visual>), typeof(VisualHost), new PropertyMetadata());
		public static readonly DependencyProperty VisualsProperty = VisualsPropertyKey.DependencyProperty;

		public VisualHost()
		{
			SetValue(VisualsPropertyKey, new ObservableCollectionEx<Visual>());
			this.Visuals.ItemsAdded += new EventHandler<ItemsEventArgs<Visual>>(Visuals_ItemsAdded);
			this.Visuals.ItemsRemoved += new EventHandler<ItemsEventArgs<Visual>>(Visuals_ItemsRemoved);
		}

		public ObservableCollectionEx<Visual> Visuals
		{
			get
			{
				return (ObservableCollectionEx<Visual>)GetValue(VisualsProperty);
			}
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return Visuals.Count;
			}
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			// Subscribers draw the host's own content with the given DrawingContext before the
			// base rendering runs.
			if (Render != null)
				Render(this, new RenderEventArgs(drawingContext));
			base.OnRender(drawingContext);
		}

		protected override Visual GetVisualChild(int index)
		{
			return Visuals[index];
		}

		void Visuals_ItemsAdded(object sender, ItemsEventArgs<Visual> e)
		{
			foreach (Visual v in e.Items)
				this.AddVisualChild(v);
		}

		void Visuals_ItemsRemoved(object sender, ItemsEventArgs<Visual> e)
		{
			foreach (Visual v in e.Items)
				this.RemoveVisualChild(v);
		}

		public event EventHandler<RenderEventArgs> Render;

	}

	public class RenderEventArgs : EventArgs
	{
		public DrawingContext Context { get; protected set; }

		public RenderEventArgs(DrawingContext context)
		{
			this.Context = context;
		}
	}
}
