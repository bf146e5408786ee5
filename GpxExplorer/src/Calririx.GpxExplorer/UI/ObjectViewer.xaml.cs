/*
 * Modal window that shows an arbitrary object through its presenter element. The Object property
 * forwards straight to the presenter, and the static ShowDialog opens a new viewer and blocks
 * until it closes.
 */
using System;
using System.Windows;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for ObjectViewer.xaml
    /// </summary>
    public partial class ObjectViewer
    {
        public ObjectViewer()
        {
            InitializeComponent();
        }

        public Object Object
        {
            get { return presenter.Object; }
            set
            {
                presenter.Object = value;
            }
        }

        public static void ShowDialog(Object instance)
        {
            var ov = new ObjectViewer();
            ov.Object = instance;
            ov.ShowDialog();
        }
    }
}
