/*
 * Window whose bindings read from the search service it is given, set as its data context.
 */
using System.Windows;
using System.Windows.Controls;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.UI {
    /// <summary>
    /// Interaction logic for SearchListWindow.xaml
    /// </summary>
    public partial class SearchListWindow : Window {
        SearchService service;

        public SearchListWindow(SearchService service) {
            this.service = service;
            DataContext = service;
            InitializeComponent();
        }
    }
}
