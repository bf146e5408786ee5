/*
 * Templated control that shows the value of its Object property as the single root of a tree view
 * found in its template under the name PART_TreeView. The tree view is looked up only when the
 * control loads; values set earlier are skipped by the change callback and picked up by the load
 * handler instead, and later changes rebuild the tree's DataContext.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Calririx.Common.UI
{
    public class ObjectPresenter : Control
    {
        private TreeView treeView;

        static ObjectPresenter()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ObjectPresenter), new FrameworkPropertyMetadata(typeof(ObjectPresenter)));
        }

        public ObjectPresenter()
        {
            Loaded += ObjectPresenter_Loaded;
        }

        private void ObjectPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            treeView = GetTemplateChild("PART_TreeView") as TreeView;

            Update(Object);
        }

        public object Object
        {
            get { return GetValue(ObjectProperty); }
            set { SetValue(ObjectProperty, value); }
        }

        public static readonly DependencyProperty ObjectProperty =
            DependencyProperty.Register("Object", typeof(object), typeof(ObjectPresenter), new UIPropertyMetadata(null, ObjectChanged));

        private static void ObjectChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ObjectPresenter presenter = sender as ObjectPresenter;

            if (presenter.treeView == null)
            {
                return;
            }

            presenter.Update(e.NewValue);
        }

        private void Update(object newValue)
        {
            if (newValue == null)
            {
                treeView.DataContext = null;
                return;
            }

            // A single ObjectNode is built from the runtime type's full name and the value itself,
            // and set as a one-item sequence.
            treeView.DataContext = Enumerable.Repeat(new ObjectNode(newValue.GetType().ToString(), newValue), 1);
        }
    }
}
