/*
 * Lays out children at absolute coordinates taken from the attached X and Y values. Each child is
 * shifted so that an anchor point inside it, described by CenterX and CenterY, lands on that
 * coordinate. Measuring gives every child unlimited space and reports zero size for the panel
 * itself, so placement depends only on the children's desired sizes. Arrange then offsets each
 * child by the anchor computed from its desired size.
 */
using System.Windows;
using System.Windows.Controls;

namespace Calririx.Common.UI
{
    public class Canvas : Panel
    {
        /// <summary>
        /// Changing any of these four attached values re-arranges the parent panel without
        /// re-measuring it.
        /// </summary>
        public static readonly DependencyProperty CenterXProperty =
            DependencyProperty.RegisterAttached("CenterX", typeof(ElementCenter), typeof(Canvas), new FrameworkPropertyMetadata() { AffectsParentArrange = true });

        public static readonly DependencyProperty CenterYProperty =
            DependencyProperty.RegisterAttached("CenterY", typeof(ElementCenter), typeof(Canvas), new FrameworkPropertyMetadata() { AffectsParentArrange = true });

        public static readonly DependencyProperty XProperty =
            DependencyProperty.RegisterAttached("X", typeof(double), typeof(Canvas), new FrameworkPropertyMetadata() { AffectsParentArrange = true });

        public static readonly DependencyProperty YProperty =
            DependencyProperty.RegisterAttached("Y", typeof(double), typeof(Canvas), new FrameworkPropertyMetadata() { AffectsParentArrange = true });

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement item in InternalChildren)
            {
                var size = item.DesiredSize;
                double xCenter = CalculateCenter(size.Width, Canvas.GetCenterX(item));
                double yCenter = CalculateCenter(size.Height, Canvas.GetCenterY(item));
                // The desired size is used as the arranged size, so children are never resized to
                // fit the panel.
                item.Arrange(new Rect(Canvas.GetX(item) - xCenter, Canvas.GetY(item) - yCenter, size.Width, size.Height));
            }
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement item in InternalChildren)
            {
                //Canvased elements does not have a limit
                item.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            // Reporting zero size means the panel claims no space from its own parent, however
            // large its children are.
            return new Size();
        }

        /// <summary>
        /// Example: width 100 with Value 0.25 and Relative gives 25; adding FromOppositeSide gives
        /// 75, so the child is placed 75 units left of its X.
        /// </summary>
        private double CalculateCenter(double length, ElementCenter elementCenter)
        {
            double center = elementCenter.Value;
            if (elementCenter.Relative)
                center *= length;
            if (elementCenter.FromOppositeSide)
                center = length - center;
            return center;
        }

        public static ElementCenter GetCenterX(DependencyObject obj)
        {
            return (ElementCenter)obj.GetValue(CenterXProperty);
        }

        public static ElementCenter GetCenterY(DependencyObject obj)
        {
            return (ElementCenter)obj.GetValue(CenterYProperty);
        }

        public static double GetX(DependencyObject obj)
        {
            return (double)obj.GetValue(XProperty);
        }

        public static double GetY(DependencyObject obj)
        {
            return (double)obj.GetValue(YProperty);
        }
        public static void SetCenterX(DependencyObject obj, ElementCenter value)
        {
            obj.SetValue(CenterXProperty, value);
        }

        public static void SetCenterY(DependencyObject obj, ElementCenter value)
        {
            obj.SetValue(CenterYProperty, value);
        }

        public static void SetX(DependencyObject obj, double value)
        {
            obj.SetValue(XProperty, value);
        }

        public static void SetY(DependencyObject obj, double value)
        {
            obj.SetValue(YProperty, value);
        }
    }
}
