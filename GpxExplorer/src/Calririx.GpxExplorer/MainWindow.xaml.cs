/*
 * Code-behind for the ribbon main window. It caches the running App, tells the App once the window
 * has loaded, and opens the localization tool and the map-source manager from ribbon clicks.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using Calririx.GpxExplorer.Localization;
using Calririx.GpxExplorer.UI;

namespace Calririx.GpxExplorer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        private App application;
        public App Application
        {
            get { return this.application; }
        }

        public MainWindow()
        {
            // The cast gives null if the current application isn't an App.
            this.application = System.Windows.Application.Current as App;

            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Hands control to the App only after the window has loaded.
            this.application.MainWindowLoaded();
        }

        private void LocalizationTool_Click(object sender, RoutedEventArgs e)
        {
            // Opens the tool without a dialog, so the main window stays usable.
            new LocalizationTool().Show();
        }

        private void ManageMapSources_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal dialog that edits the workspace's MapManager.
            new ManageMapSourcesWindow(this.application.Workspace.MapManager).ShowDialog();
        }
    }
}
