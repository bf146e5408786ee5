/*
 * Dialog for editing map sources, bound directly to the given MapManager, which closes with a true
 * DialogResult when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for ManageMapSourcesWindow.xaml
    /// </summary>
    public partial class ManageMapSourcesWindow : Window
    {
        public ManageMapSourcesWindow(MapManager manager)
        {
            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // the manager from the start.
            this.DataContext = manager;
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return true.
            this.DialogResult = true;
        }
    }
}
