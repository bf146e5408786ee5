/*
 * Displays one route point by making the given RoutePointVM the window's DataContext, so the XAML
 * bindings read from it.
 */
using Calririx.GpxExplorer.ViewModel;
using System.Windows;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for RoutePointWindow.xaml
    /// </summary>
    public partial class RoutePointWindow
    {
        public RoutePointWindow(RoutePointVM routePoint)
        {
            InitializeComponent();

            this.DataContext = routePoint;
        }
    }
}
