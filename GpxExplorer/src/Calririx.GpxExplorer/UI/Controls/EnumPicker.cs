/*
 * A WPF control that lets the user pick one value of the enum type set in EnumType, with a two-way
 * Value. Its template must provide a Selector named "ItemsPresenter", which shows an EnumItem list
 * built from the enum's values. When the user selects an item, Value is set to that item's value.
 * When Value changes, the matching item is selected. The list is built when the control loads and
 * again when the template is applied, and EnumType changes before loading are left for that load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Calririx.GpxExplorer.UI.Controls
{
    public class EnumPicker : Control
    {
        #region Dependency Properties
        /// <summary>
        /// TypeChanged rebuilds the items only once the control is loaded.
        /// </summary>
        public static readonly DependencyProperty EnumTypeProperty = DependencyProperty.Register("EnumType", typeof(Type), typeof(EnumPicker), new UIPropertyMetadata(null, TypeChanged));
        /// <summary>
        /// Value binds two-way by default, so a plain binding also receives the user's selection.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(EnumPicker), new FrameworkPropertyMetadata(null, ValueChanged, CoerceValue) { BindsTwoWayByDefault = true });
        #endregion

        #region Constructors
        static EnumPicker()
        {
            // Makes the control look up a default style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EnumPicker), new FrameworkPropertyMetadata(typeof(EnumPicker)));
        }

        public EnumPicker()
        {
            this.Loaded += EnumPicker_Loaded;
        }

        private void EnumPicker_Loaded(object sender, RoutedEventArgs e)
        {
            this.RebuildItemsList();
        }
        #endregion

        private Selector presenter;
        /// <summary>
        /// The same collection instance stays the presenter's ItemsSource and is refilled in place.
        /// </summary>
        private ObservableCollection<EnumItem> items = new ObservableCollection<EnumItem>();
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.presenter != null)
            {
                // Unhooks the old presenter when the template is applied again, so events from it
                // no longer reach this control.
                this.presenter.SelectionChanged -= this.presenter_SelectionChanged;
            }
            this.presenter = this.GetTemplateChild("ItemsPresenter") as Selector;
            if (this.presenter != null)
            {
                this.presenter.ItemsSource = this.items;
                this.presenter.SelectionChanged += this.presenter_SelectionChanged;
            }
            this.RebuildItemsList();
        }

        private void presenter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes made before loading, such as the one set while the
            // template is applied.
            if (!this.IsLoaded)
            {
                return;
            }
            // A null selection, for example while items.Clear() runs during a rebuild, leaves
            // Value unchanged instead of resetting it.
            if (this.presenter.SelectedItem == null)
            {
                return;
            }
            var current = this.presenter.SelectedItem as EnumItem;
            // SetCurrentValue changes the value without replacing a binding set on Value.
            this.SetCurrentValue(ValueProperty, current.Value);
        }

        private void RebuildItemsList()
        {
            this.items.Clear();
            // A null or non-enum EnumType leaves the list empty.
            if (this.EnumType != null && this.EnumType.IsEnum)
            {
                foreach (var item in GetItems(this.EnumType))
                {
                    this.items.Add(item);
                }
            }
            // Selects the item that matches the current Value in the new list.
            this.SetComboBox(this.Value);
        }

        private IEnumerable<EnumItem> GetItems(Type enumType)
        {
            // One EnumItem per enum value, with the value's ToString() as its text.
            return from Enum v in Enum.GetValues(enumType)
                   select new EnumItem(v, v.ToString());
        }

        public Type EnumType
        {
            get { return (Type)this.GetValue(EnumTypeProperty); }
            set { this.SetValue(EnumTypeProperty, value); }
        }

        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        private static void TypeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var that = sender as EnumPicker;
            if (!that.IsLoaded)
            {
                return;
            }
            that.RebuildItemsList();
        }

        private static void ValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var that = sender as EnumPicker;
            that.SetComboBox(e.NewValue);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        private void SetComboBox(object value)
        {
            if (this.presenter == null)
            {
                return;
            }
            if (value == null)
            {
                this.presenter.SelectedItem = null;
                return;
            }
            // A boxed enum's Equals matches only the same enum type and value, so a plain int or a
            // value of another enum finds nothing and clears the selection.
            var v = (from i in this.items
                     where value.Equals(i.Value)
                     select i).FirstOrDefault();

            this.presenter.SelectedItem = v;
        }
    }

    class EnumItem
    {
        public EnumItem(Enum value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        public Enum Value { get; private set; }
        public string Text { get; private set; }
    }
}
