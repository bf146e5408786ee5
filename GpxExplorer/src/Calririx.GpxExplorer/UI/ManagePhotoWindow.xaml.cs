/*
 * Code-behind for the photo management window, which binds to the PhotoManager it is given.
 */
using System.Windows;
using Calririx.GpxExplorer.ViewModel;
using System.Windows.Data;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for ManagePhotoWindow.xaml
    /// </summary>
    public partial class ManagePhotoWindow : Window
    {
        public ManagePhotoWindow(Workspace.PhotoManager manager)
        {
            // The DataContext is set before InitializeComponent, so the XAML bindings resolve
            // against the manager as they are created.
            this.DataContext = manager;
            InitializeComponent();
        }

        private void TextBlock_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }
    }
}
