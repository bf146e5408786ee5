/*
 * Modal color picker. The constructor fills the R, G and B text boxes from the given color and
 * builds a grid of preset swatch buttons. Clicking a swatch, or confirming valid typed values,
 * sets Color, raises PropertyChanged and closes the dialog with DialogResult true.
 */
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace Calririx.GpxExplorer.UI.Controls
{
    /// <summary>
    /// Interaction logic for ColorDialog.xaml
    /// </summary>
    public partial class ColorDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Color, written only through the Color setter so every change raises
        /// PropertyChanged.
        /// </summary>
        Color color;

        public ColorDialog(Color color)
        {
            InitializeComponent();

            txbR.Text = color.R.ToString();
            txbG.Text = color.G.ToString();
            txbB.Text = color.B.ToString();

            GenerateTable();
        }

        /// <summary>
        /// Adds seven ramps of eight swatches each. A grey ramp starts at black, then blue, green,
        /// red, yellow, cyan and magenta ramps start one step above black, so black appears once.
        /// </summary>
        void GenerateTable()
        {
            GenerateRow(1.0, 1.0, 1.0, 8, true);
            GenerateRow(0.0, 0.0, 1.0, 8, false);
            GenerateRow(0.0, 1.0, 0.0, 8, false);
            GenerateRow(1.0, 0.0, 0.0, 8, false);
            GenerateRow(1.0, 1.0, 0.0, 8, false);
            GenerateRow(0.0, 1.0, 1.0, 8, false);
            GenerateRow(1.0, 0.0, 1.0, 8, false);
        }

        /// <summary>
        /// Each channel weight is split into count + offset steps and swatch i gets i*step*255,
        /// truncated to a byte. With weight 1.0 and includeZero true, step is 0.125 and values run
        /// 0, 31, 63 ... 223. With includeZero false, step is 1/9 and values run 28 ... 226, so no
        /// row reaches 255.
        /// </summary>
        void GenerateRow(double r, double g, double b, int count, bool includeZero)
        {
            int offset = includeZero ? 0 : 1;

            double rStep = r / (count + offset);
            double gStep = g / (count + offset);
            double bStep = b / (count + offset);

            for (int i = offset; i < offset + count; i++)
            {
                byte rr = (byte)(i * rStep * 255.0);
                byte gg = (byte)(i * gStep * 255.0);
                byte bb = (byte)(i * bStep * 255.0);

                table.Children.Add(CreateButton(Color.FromArgb(255, rr, gg, bb)));
            }
        }

        Button CreateButton(Color color)
        {
            var btn = new Button();

            btn.Background = new SolidColorBrush(color);
            btn.Width = btn.Height = btn.MinWidth = 30;
            // The swatch color rides on CommandParameter so the shared click handler can read it
            // back.
            btn.CommandParameter = color;
            btn.Click += btn_Click;

            return btn;
        }

        void btn_Click(object sender, RoutedEventArgs e)
        {
            var clr = (Color)((Button)sender).CommandParameter;

            this.Color = clr;

            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            byte r = 0, g = 0, b = 0;

            // Channels are checked in R, G, B order. The first box that is not a whole number from
            // 0 to 255, such as "300" or empty text, gets its text selected and the dialog stays
            // open.
            if (!byte.TryParse(txbR.Text, out r))
            {
                txbR.SelectAll();
                return;
            }

            if (!byte.TryParse(txbG.Text, out g))
            {
                txbG.SelectAll();
                return;
            }

            if (!byte.TryParse(txbB.Text, out b))
            {
                txbB.SelectAll();
                return;
            }

            Color = Color.FromArgb(255, r, g, b);

            DialogResult = true;
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                OnPropertyChanged("Color");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
