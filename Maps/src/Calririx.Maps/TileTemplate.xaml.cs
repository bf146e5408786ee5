using System.Windows;
using System.Windows.Controls;

namespace Calririx.Maps
{
    /// <summary>
    /// Interaction logic for TileTemplate.xaml
    /// </summary>
    public partial class TileTemplate : UserControl
    {
        public TileTemplate()
        {
            // Loads the XAML content; without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
