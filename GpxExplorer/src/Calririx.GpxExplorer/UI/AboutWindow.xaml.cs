/*
 * Shows the About window, with the given VersionInfo as data context for its bindings.
 */
using Calririx.GpxExplorer.Workspace;
using System.Windows;
namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow(VersionInfo version)
        {
            InitializeComponent();
            this.DataContext = version;
        }
    }
}
