using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Calririx.Common.UI
{
    /// <summary>
    /// Textblock, jehož velikost písma je automaticky upravována tak, aby se zobrazil celý text
    /// </summary>
    public class AutoScaleTextBlock : FrameworkElement
    {
        /// <summary>
        /// Maximální velikost písma
        /// </summary>
        public static readonly DependencyProperty MaxFontSizeProperty =
            DependencyProperty.Register("MaxFontSize", typeof(double), typeof(AutoScaleTextBlock), new FrameworkPropertyMetadata(100d, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Minimální velikost písma
        /// </summary>
        public static readonly DependencyProperty MinFontSizeProperty =
            DependencyProperty.Register("MinFontSize", typeof(double), typeof(AutoScaleTextBlock), new UIPropertyMetadata(10d));

        /// <summary>
        /// Aktuální velikost písma
        /// </summary>
        private static readonly DependencyPropertyKey RealFontSizePropertyKey =
            DependencyProperty.RegisterReadOnly("RealFontSize", typeof(double), typeof(AutoScaleTextBlock), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty RealFontSizeProperty = RealFontSizePropertyKey.DependencyProperty;

        /// <summary>
        /// Textový obsah
        /// </summary>
        public static readonly DependencyProperty TextProperty = TextBlock.TextProperty.AddOwner(typeof(AutoScaleTextBlock));

        /// <summary>
        /// Interní textblock
        /// </summary>
        private TextBlock textBlock = new TextBlock();

        /// <summary>
        /// Inicializace
        /// </summary>
        public AutoScaleTextBlock()
        {
            // Wrapping makes the height depend on font size, which is what MeasureOverride
            // searches on.
            this.textBlock.TextWrapping = TextWrapping.Wrap;
            // The inner block takes its size from RealFontSize, so SetFontSize followed by Measure
            // measures at the new size.
            this.textBlock.SetBinding(TextBlock.FontSizeProperty, new Binding("RealFontSize") { Source = this });
            this.textBlock.SetBinding(TextBlock.TextProperty, new Binding("Text") { Source = this });

            // This is the only visual child; GetVisualChild and VisualChildrenCount must stay
            // consistent with it.
            this.AddVisualChild(this.textBlock);
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new System.ArgumentOutOfRangeException();
            return textBlock;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double minFS = this.MinFontSize;
            double maxFS = this.MaxFontSize;

            // Tries the minimum first; if even that does not fit the height, the overflowing size
            // is returned.
            SetFontSize(minFS);

            textBlock.Measure(availableSize);
            if (textBlock.DesiredSize.Height >= availableSize.Height)
                return textBlock.DesiredSize;

            // Bisection keeps minFS fitting and maxFS not fitting. With defaults 10 and 100 the
            // gap goes 90, 45, 22.5, 11.25, 5.625, 2.8125, so five measures. With infinite
            // available height nothing fails, and the result ends within 5 below MaxFontSize.
            while (maxFS - minFS > 5)
            {
                this.SetFontSize(this.Middle(minFS, maxFS));   //Na výpočet se používá bisekce; nemá smysl počítat s větší přesností
                textBlock.Measure(availableSize);
                if (textBlock.DesiredSize.Height >= availableSize.Height)
                    maxFS = this.RealFontSize;
                else
                    minFS = this.RealFontSize;
            }
            // Measures again at minFS because the last loop pass may have used the rejected larger
            // size.
            this.SetFontSize(minFS);
            textBlock.Measure(availableSize);    //Aktualizuje hodnoty, jak je minFontSize naposled použitá!!!
            return textBlock.DesiredSize;
        }

        /// <summary>
        /// Pomocná metoda vrací průměr dvou zadaných reálných čísel
        /// </summary>
        /// <param name="min">Číslo</param>
        /// <param name="max">Číslo</param>
        /// <returns>Zpět vrací jedno reálné číslo</returns>
        private double Middle(double min, double max)
        {
            return (max + min) / 2;
        }

        /// <summary>
        /// Nastaví font size
        /// </summary>
        private void SetFontSize(double fontSize)
        {
            this.SetValue(RealFontSizePropertyKey, fontSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.textBlock.Arrange(new Rect(finalSize));
            // Reports the inner block's actual size, not finalSize.
            return new Size(this.textBlock.ActualWidth, this.textBlock.ActualHeight);
        }


        /// <summary>
        /// Maximum font velikost
        /// </summary>
        public double MaxFontSize
        {
            get { return (double)GetValue(MaxFontSizeProperty); }
            set { SetValue(MaxFontSizeProperty, value); }
        }

        /// <summary>
        /// Minimální velikost fontu
        /// </summary>
        public double MinFontSize
        {
            get { return (double)GetValue(MinFontSizeProperty); }
            set { SetValue(MinFontSizeProperty, value); }
        }

        /// <summary>
        /// Aktuální velikost fontu
        /// </summary>
        public double RealFontSize
        {
            get { return (double)GetValue(RealFontSizePropertyKey.DependencyProperty); }
            private set { SetValue(RealFontSizePropertyKey, value); }
        }

        /// <summary>
        /// Textový obsah
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(AutoScaleTextBlock.TextProperty); }
            set { SetValue(AutoScaleTextBlock.TextProperty, value); }
        }
    }
}
