/*
 * Base class for layers that wires each layer to its context's parent area and to a view. Events
 * from both are forwarded to empty virtual hooks that subclasses override. SetContext moves the
 * popup and menu handlers from the old parent area to the new one, calls ContextChanged in
 * between, and then always calls SetView. SetView moves the view handlers the same way and then
 * calls ViewChanged and ViewUpdated.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Calririx.CoordinateSystem2D.Layers;

namespace Calririx.CoordinateSystem2D
{
	public abstract class LayerBase : DependencyObject, ILayer, INotifyPropertyChanged
	{
		/// <summary>
		/// A new layer starts fully opaque and visible.
		/// </summary>
		double opacity = 1.0;
		bool visible = true;
		public double Opacity
		{
			get
			{
				return opacity;
			}
			set
			{
				opacity = value;
				OnPropertyChanged("Opacity");
			}
		}
		
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
				OnPropertyChanged("Visible");
			}
		}
		
		#region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region ILayer implementation

		FrameworkElement content, menuContent, infoContent;

		public virtual FrameworkElement Content
		{
			get
			{
				return content;
			}
			// Only subclasses can set content, and each set raises PropertyChanged so that
			// listeners see the new element.
			protected set
			{
				content = value;
				OnPropertyChanged("Content");
			}
		}

		public virtual FrameworkElement MenuContent
		{
			get
			{
				return menuContent;
			}
			protected set
			{
				menuContent = value;
				OnPropertyChanged("MenuContent");
			}
		}

		public virtual FrameworkElement InfoContent
		{
			get
			{
				return infoContent;
			}
			protected set
			{
				infoContent = value;
				OnPropertyChanged("InfoContent");
			}
		}

        protected ViewInfoBase view;
        protected LayerContext context;

        public void SetContext(LayerContext context, ViewInfoBase view)
		{
			// Handlers come off the old parent area before the field is replaced, so the old area
			// stops calling into this layer.
			if (this.context != null)
			{
				this.context.ParentArea.InfoPopupOpening -= InfoPopupOpening;
				this.context.ParentArea.InfoPopupClosing -= InfoPopupClosing;
				this.context.ParentArea.MenuOpening -= MenuOpening;
				this.context.ParentArea.MenuClosing -= MenuClosing;
			}
            var oldContext = this.context;
			this.context = context;
            // ContextChanged runs once the field holds the new context, but before any handlers
            // are attached to its parent area.
            this.ContextChanged(oldContext, this.context);
			if (this.context != null)
			{
				this.context.ParentArea.InfoPopupOpening += InfoPopupOpening;
				this.context.ParentArea.InfoPopupClosing += InfoPopupClosing;
				this.context.ParentArea.MenuOpening += MenuOpening;
				this.context.ParentArea.MenuClosing += MenuClosing;
			}

            // Runs even when the view is unchanged, so the view hooks fire on every context
            // change.
            this.SetView(view);
		}

        public void SetView(ViewInfoBase view)
        {
            var oldView = this.view;
            // Passing the same view again detaches its handlers and then reattaches them, so only
            // one set stays subscribed.
            if (oldView != null)
            {
                oldView.ViewChanged -= view_ViewChanged;
                oldView.TransformationChanged -= view_TransformationChanged;
                oldView.ChangeCompleted -= view_ChangeCompleted;
            }
            this.view = view;
            if (view != null)
            {
                view.ViewChanged += view_ViewChanged;
                view.TransformationChanged += view_TransformationChanged;
                view.ChangeCompleted += view_ChangeCompleted;
            }

            // Both hooks run on every call, including calls with a null view, so overrides must
            // handle null.
            this.ViewChanged(oldView, this.view);
            this.ViewUpdated();
        }

        /// <summary>
        /// These handlers only forward events. A view's ViewChanged event maps to ViewUpdated; the
        /// ViewChanged hook runs only when SetView is called.
        /// </summary>
        private void view_ChangeCompleted(object sender, EventArgs e)
        {
            this.ViewUpdateCompleted();
        }

        void view_TransformationChanged(object sender, EventArgs e)
		{
            this.TransformationChanged();
		}

        void view_ViewChanged(object sender, EventArgs e)
		{
            this.ViewUpdated();
        }
		
		/// <summary>
		/// The popup and menu hooks are empty by default, so a subclass overrides only the ones it
		/// needs.
		/// </summary>
		protected virtual void MenuClosing(object sender, EventArgs e)
		{
		}
		
		protected virtual void MenuOpening(object sender, OpenPopupEventArgs e)
		{
		}
		
		protected virtual void InfoPopupClosing(object sender, EventArgs e)
		{
		}
		
		protected virtual void InfoPopupOpening(object sender, OpenPopupEventArgs e)
		{
		}
		
		protected virtual void ViewUpdated()
		{
		}

        protected virtual void ViewUpdateCompleted()
        {
        }

        public virtual void MouseClick(MousePosition mousePosition)
		{
		}

        protected virtual void ViewChanged(ViewInfoBase oldValue, ViewInfoBase viewInfoBase)
        {
        }
		#endregion

        protected virtual void TransformationChanged()
		{
		}

        protected virtual void ContextChanged(LayerContext oldValue, LayerContext layerContext)
        {
        }
    }
}
