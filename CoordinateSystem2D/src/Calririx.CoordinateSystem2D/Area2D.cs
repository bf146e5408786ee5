/*
 * A templated WPF control that shows a 2D coordinate area. It owns a ViewInfo and feeds it the two
 * axis definitions and the size of the PART_MouseObserver element, through a setter delegate that
 * the ViewInfo constructor hands back. Setup runs once on an arrange pass before Loaded. It wires
 * the template parts and a MouseObserver that turns drags, wheel turns and clicks into view moves,
 * zooms, layer clicks and the opening and closing of two popups. Layers get a LayerContext and the
 * view when they are present at setup or added later, and are detached when removed. Popup
 * openings raise events whose subscribers fill a custom content panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MvvmBase = Calririx.MVVM;
using Calririx.CoordinateSystem2D.Layers;
using Calririx.Common;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Calririx.CoordinateSystem2D
{
	/// <summary>
	/// Setup looks up PART_MouseObserver, PART_ToolTip and PART_ContextMenu from the template and
	/// uses each of them directly.
	/// </summary>
	[TemplatePart(Name = "PART_MouseObserver")]
	public class Area2D : Control
	{
		#region Dependency properties

		/// <summary>
		/// A change to either axis calls AxisChanged, which sends both axes to the view again.
		/// </summary>
		public static readonly DependencyProperty AxisXProperty =
			DependencyProperty.Register(
				"AxisX",
				typeof(AxisDefinition),
				typeof(Area2D),
				new FrameworkPropertyMetadata(
					new LinearAxis(),
					new PropertyChangedCallback(AxisChanged) 
					));

		public static readonly DependencyProperty AxisYProperty =
			DependencyProperty.Register(
				"AxisY",
				typeof(AxisDefinition),
				typeof(Area2D),
				new FrameworkPropertyMetadata(
					new LinearAxis(),
					new PropertyChangedCallback(AxisChanged)
					));

		public static readonly DependencyProperty ShowAxisXProperty =
			DependencyProperty.Register(
				"ShowAxisX",
				typeof(bool),
				typeof(Area2D),
				new UIPropertyMetadata(
					true));

		public static readonly DependencyProperty ShowAxisYProperty =
			DependencyProperty.Register(
				"ShowAxisY",
				typeof(bool),
				typeof(Area2D),
				new UIPropertyMetadata(
					true));

		/// <summary>
		/// View can only be set through this key, and the constructor sets it once.
		/// </summary>
		private static readonly DependencyPropertyKey ViewPropertyKey =
			DependencyProperty.RegisterReadOnly(
				"View",
				typeof(ViewInfo),
				typeof(Area2D),
				new PropertyMetadata());

		public static readonly DependencyProperty ViewProperty = ViewPropertyKey.DependencyProperty;

		/// <summary>
		/// Layers
		/// </summary>
		private static readonly DependencyPropertyKey LayersPropertyKey =
			DependencyProperty.RegisterReadOnly(
				"Layers",
				typeof(MvvmBase.ObservableCollectionEx<ILayer>),
				typeof(Area2D),
				new PropertyMetadata(new MvvmBase.ObservableCollectionEx<ILayer>()));

		/// <summary>
		/// Layers DP
		/// </summary>
		public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;

		/// <summary>
		/// This value is read only when the info popup opens, so a change while the popup is open
		/// shows at its next opening.
		/// </summary>
		public static readonly DependencyProperty ShowCoordinatesInPopupProperty =
			DependencyProperty.Register(
				"ShowCoordinatesInPopup",
				typeof(bool),
				typeof(Area2D),
				new UIPropertyMetadata(
					true));

		#endregion

		#region Constructor

		static Area2D()
		{
			// Override default style key from ResourceDictionary
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Area2D), new FrameworkPropertyMetadata(typeof(Area2D)));
		}

		public Area2D()
		{
			// ViewInfo returns through the out parameter a SetPropertyHandler; AxisChanged and
			// AreaChanged call it with a ViewInfoBase property and a value.
			View = new ViewInfo(out viewUpdater);
			// Each control gets its own collection; the metadata default is a single instance
			// shared by every Area2D that has no local value.
			SetValue(LayersPropertyKey, new MvvmBase.ObservableCollectionEx<ILayer>());
		}

		#endregion

		private SetPropertyHandler viewUpdater;

		private FrameworkElement mouseObserverElement;

		private MouseObserver mouseObserver;

		private Popup toolTip;

		private Popup contextMenu;

		/// <summary>
		/// Setup runs on arrange passes before the control is loaded; measure has already applied
		/// the template by then, so GetTemplateChild can find the parts.
		/// </summary>
		protected override System.Windows.Size ArrangeOverride(System.Windows.Size arrangeBounds)
		{
			if (!this.IsLoaded)
			{
				PrepareControl();
			}

			return base.ArrangeOverride(arrangeBounds);
		}

		/// <summary>
		/// Keeps handlers from being attached twice, since arrange can run several times before
		/// loading.
		/// </summary>
		private bool prepared;

		private void PrepareControl()
		{
			if (prepared)
			{
				return;
			}

			prepared = true;

			// Clicking gives the control focus, so that a later loss of focus closes the info
			// popup.
			this.MouseDown += new MouseButtonEventHandler(Area2D_MouseDown);

			// This step looks up mouseObserverElement, and AreaChanged reads its size, so it must
			// run first.
			this.PrepareMouseObserver();

			// Default axis values never raise the change callback, so this is where they first
			// reach the view.
			this.AxisChanged();

			this.AreaChanged();

			// Подписываемся на изменение коллекции слоёв
			Layers.ItemsAdded+=new EventHandler<MvvmBase.ItemsEventArgs<ILayer>>(Layers_ItemsAdded);
			Layers.ItemsRemoved += new EventHandler<MvvmBase.ItemsEventArgs<ILayer>>(Layers_ItemsRemoved);

			// Focus() in Area2D_MouseDown only succeeds once the control is focusable.
			this.Focusable = true;
			this.LostFocus += new RoutedEventHandler(Area2D_LostFocus);

			this.MouseLeave += new System.Windows.Input.MouseEventHandler(Area2D_MouseLeave);

			// Инициализировать уже присутствующие слои
			foreach (ILayer layer in this.Layers)
			{
				// Layers added before setup missed ItemsAdded, so each gets its own LayerContext
				// and the view here.
				layer.SetContext(new LayerContext(this), this.View);
			}

			// Инициализировать шаблоны
			toolTip = GetTemplateChild("PART_ToolTip") as Popup;
			contextMenu = GetTemplateChild("PART_ContextMenu") as Popup;

			// Any MenuItem click that bubbles out of the context menu closes it and raises
			// MenuClosing.
			contextMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(this.MenuItemClicked));
		}

		private void MenuItemClicked(object sender, RoutedEventArgs e)
		{
			this.CloseContextMenu();
		}

		private void PrepareMouseObserver()
		{
			// mouse observer element to view size, and link this element to mouse observer
			mouseObserverElement = GetTemplateChild("PART_MouseObserver") as FrameworkElement;

			// Every size change of the observer element updates the view's area width and height.
			mouseObserverElement.SizeChanged += new SizeChangedEventHandler(AreaChanged);

			mouseObserver = new MouseObserver(mouseObserverElement, false, MouseButton.Left);

			// The drag vector is negated before it reaches MoveByMouse.
			mouseObserver.Move = v => View.MoveByMouse(-v);

			mouseObserver.ClickRight = (b, p) => OpenContextMenu(p);

			// The wheel delta is cast to int, so any fraction is dropped.
			mouseObserver.MouseWheel = (p, d) => View.ZoomByMouse(p, (int)d);

			mouseObserver.ToolTipOpen = (p) => OpenInfoPopup(p);
			mouseObserver.ToolTipClose = () => CloseInfoPopup();
			mouseObserver.ClickLeft = (b, p) => ClickLeft(p);
		}

		private void ClickLeft(Point p)
		{
			// Pairs the relative point with the same point converted by View.FromRelative.
			MousePosition position = new MousePosition(p, this.View.FromRelative(p));
			// Every layer sees the click, in collection order, before any Area2DClick subscriber.
			foreach (ILayer layer in this.Layers)
			{
				layer.MouseClick(position);
			}

			if (this.Area2DClick != null)
			{
				this.Area2DClick(MouseButton.Left, p);
			}
		}

		#region Mouse

		public event MouseClickHandler Area2DClick;

		#endregion

		#region Menu

		public event EventHandler MenuClosing;

		/// <summary>
		/// Does nothing while the menu is open. Otherwise it opens the menu, empties
		/// PART_MenuCustomContent and lets MenuOpening subscribers fill that panel, passing them
		/// both the relative point and the converted point.
		/// </summary>
		public void OpenContextMenu(Point p)
		{
			if (!contextMenu.IsOpen)
			{
				contextMenu.IsOpen = true;
				Panel menuItemPanel = contextMenu.FindName("PART_MenuCustomContent") as Panel;
				menuItemPanel.Children.Clear();
				if (this.MenuOpening != null)
				{
					this.MenuOpening(this, new OpenPopupEventArgs(p, View.FromRelative(p), menuItemPanel));
				}
			}
		}

		/// <summary>
		/// MenuClosing fires only when an open menu is closed, so repeated calls raise it once.
		/// </summary>
		public void CloseContextMenu()
		{
			if (contextMenu.IsOpen)
			{
				contextMenu.IsOpen = false;
				if (this.MenuClosing != null)
				{
					this.MenuClosing(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler<OpenPopupEventArgs> MenuOpening;

		#endregion

		#region Info

		/// <summary>
		/// Opens only a closed popup, so further ToolTipOpen calls keep the content built for the
		/// first point. Each opening clears the custom panel, sets the X and Y labels to the full
		/// axis label text of the converted point and raises InfoPopupOpening.
		/// </summary>
		private void OpenInfoPopup(Point relativePoint)
		{
			if (!toolTip.IsOpen)
			{
				toolTip.IsOpen = true;
				FrameworkElement coordinatesInfo = toolTip.FindName("PART_CoordinatesInfo") as FrameworkElement;
				FrameworkElement corLabelX = toolTip.FindName("PART_LabelX") as FrameworkElement;
				FrameworkElement corLabelY = toolTip.FindName("PART_LabelY") as FrameworkElement;
				Panel infoItemPanel = contextMenu.FindName("PART_InfoCustomContent") as Panel;
				infoItemPanel.Children.Clear();
				coordinatesInfo.Visibility = this.ShowCoordinatesInPopup ? Visibility.Visible : Visibility.Collapsed;
				Point p = View.FromRelative(relativePoint);
				corLabelX.DataContext = View.AxisX.GetLabelTextFull(p.X);
				corLabelY.DataContext = View.AxisY.GetLabelTextFull(p.Y);
				if (this.InfoPopupOpening != null)
				{
					this.InfoPopupOpening(this, new OpenPopupEventArgs(relativePoint, p, infoItemPanel));
				}
			}
		}

		/// <summary>
		/// Called from the observer, on mouse leave and on focus loss; InfoPopupClosing fires only
		/// if the popup was open.
		/// </summary>
		private void CloseInfoPopup()
		{
			if (toolTip.IsOpen)
			{
				toolTip.IsOpen = false;
				if (this.InfoPopupClosing != null)
				{
					this.InfoPopupClosing(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler InfoPopupClosing;

		public event EventHandler<OpenPopupEventArgs> InfoPopupOpening;

		public bool ShowCoordinatesInPopup
		{
			get { return (bool)GetValue(ShowCoordinatesInPopupProperty); }
			set { SetValue(ShowCoordinatesInPopupProperty, value); }
		}

		#endregion

		#region Field event

		void Area2D_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			this.CloseInfoPopup();
		}

		private void Area2D_LostFocus(object sender, RoutedEventArgs e)
		{
			this.CloseInfoPopup();
		}

		private void Area2D_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.Focus();
		}

		#endregion

		#region Layers event

		void Layers_ItemsRemoved(object sender, MvvmBase.ItemsEventArgs<ILayer> e)
		{
			foreach (ILayer layer in e.Items)
			{
				// A null context and view detach the removed layer from this area.
				layer.SetContext(null, null);
			}
		}

		private void Layers_ItemsAdded(object sender, MvvmBase.ItemsEventArgs<ILayer> e)
		{
			// Проинициализировать вновь прибывшие слои
			foreach (ILayer layer in e.Items)
			{
				layer.SetContext(new LayerContext(this), this.View);
			}
		}

		#endregion

		#region properties

		public AxisDefinition AxisX
		{
			get { return (AxisDefinition)GetValue(AxisXProperty); }
			set { SetValue(AxisXProperty, value); }
		}

		public AxisDefinition AxisY
		{
			get { return (AxisDefinition)GetValue(AxisYProperty); }
			set { SetValue(AxisYProperty, value); }
		}

		public bool ShowAxisX
		{
			get { return (bool)GetValue(ShowAxisXProperty); }
			set { SetValue(ShowAxisXProperty, value); }
		}

		public bool ShowAxisY
		{
			get { return (bool)GetValue(ShowAxisYProperty); }
			set { SetValue(ShowAxisYProperty, value); }
		}

		public ViewInfo View
		{
			get { return (ViewInfo)GetValue(ViewProperty); }
			protected set { SetValue(ViewPropertyKey, value); }
		}

		public MvvmBase.ObservableCollectionEx<ILayer> Layers
		{
			get { return (MvvmBase.ObservableCollectionEx<ILayer>)GetValue(LayersProperty); }
		}

		#endregion

		#region Other

		/// <summary>
		/// Shared callback for AxisX and AxisY; both are registered only on Area2D, so sender is an
		/// Area2D.
		/// </summary>
		private static void AxisChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			Area2D area2D = sender as Area2D;
			area2D.AxisChanged();
		}

		/// <summary>
		/// Sends both axes whichever one changed, and does nothing while viewUpdater is unset.
		/// </summary>
		private void AxisChanged()
		{
			if (viewUpdater == null)
			{
				return;
			}
			viewUpdater(ViewInfoBase.AxisXProperty, this.AxisX);
			viewUpdater(ViewInfoBase.AxisYProperty, this.AxisY);
		}

		private void AreaChanged(object sender, SizeChangedEventArgs args)
		{
			AreaChanged();
		}

		/// <summary>
		/// The view area takes the actual size, in device-independent pixels, of PART_MouseObserver
		/// rather than of the whole control.
		/// </summary>
		private void AreaChanged()
		{
			if (viewUpdater == null)
			{
				return;
			}
			viewUpdater(ViewInfoBase.AreaWidthDipProperty, mouseObserverElement.ActualWidth);
			viewUpdater(ViewInfoBase.AreaHeightDipProperty, mouseObserverElement.ActualHeight);
		}

		#endregion
	}
}
