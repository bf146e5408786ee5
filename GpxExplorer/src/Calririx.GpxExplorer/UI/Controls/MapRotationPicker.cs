/*
 * Provides a round control that sets a rotation Angle in degrees, kept in [0, 360) by coercion.
 * Dragging with the left button rotates the angle by the change in the cursor's polar angle around
 * the control's center. A double-click resets it to 0. The control measures itself as a square.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calririx.Common;

namespace Calririx.GpxExplorer.UI.Controls
{
    public class MapRotationPicker : Control
    {
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(MapRotationPicker), new UIPropertyMetadata(0.0, null, CoerceAngle));

        static MapRotationPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MapRotationPicker), new FrameworkPropertyMetadata(typeof(MapRotationPicker)));
        }

        public MapRotationPicker()
        {
            MouseMove += new MouseEventHandler(MapRotationPicker_MouseMove);
            MouseDown+=new MouseButtonEventHandler(MapRotationPicker_MouseDown);
        }

        void MapRotationPicker_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // SetCurrentValue changes the value without replacing a binding set on Angle.
                SetCurrentValue(AngleProperty, 0.0);
            }
        }

        /// <summary>
        /// This is the cursor's polar angle from the previous mouse move. It is updated on every
        /// move, even without a button held, so the first drag step starts from a real position.
        /// </summary>
        double cursorAngle;
        void MapRotationPicker_MouseMove(object sender, MouseEventArgs e)
        {
            double angle, radius;
            GetPolar(e.GetPosition(this), out angle, out radius);
            // Near the center a tiny move swings the angle widely, so moves within 5 pixels of the
            // center are ignored. A jump across 0 is absorbed by coercion: from 355 to 5 the step
            // is -350, which wraps to a net +10.
            if (e.LeftButton == MouseButtonState.Pressed && radius > 5.0)
            {
                SetCurrentValue(AngleProperty, Angle + angle - cursorAngle);
            }
            cursorAngle = angle;
        }

        private void GetPolar(Point point, out double angle, out double radius)
        {
            Point center = new Point(ActualWidth / 2, ActualHeight / 2);

            // The arguments measure the angle clockwise from straight up on screen. A point right
            // of the center gives π/2, below gives π, and left gives -π/2, which becomes 3π/2
            // after the next step.
            double rad = Math.Atan2(point.X - center.X, center.Y - point.Y);
            if (rad < 0.0)
            {
                rad += Math.PI * 2;
            }

            angle = MathEx.ToDegrees(rad);
            radius = (center - point).Length;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // With no limit in either direction, it falls back to 96 by 96. Otherwise it uses the
            // bounded side, or the smaller of the two.
            if (double.IsPositiveInfinity(constraint.Width) && double.IsPositiveInfinity(constraint.Height))
            {
                return new Size(96.0, 96.0);
            }

            if (double.IsPositiveInfinity(constraint.Width))
            {
                return new Size(constraint.Height, constraint.Height);
            }

            if (double.IsPositiveInfinity(constraint.Height))
            {
                return new Size(constraint.Width, constraint.Width);
            }

            double min = Math.Min(constraint.Width, constraint.Height);
            return new Size(min, min);
        }

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public static object CoerceAngle(DependencyObject o, object value)
        {
            double angle = (double)value;
            if (angle < 0)
            {
                // Integer division removes whole turns. For -30, nothing is removed and 360 is
                // added, giving 330. For 730, 720 is removed, giving 10. For -360, the result is
                // 360, which the second step turns into 0.
                angle = angle - ((int)angle / 360) * 360;
                angle += 360;
            }
            if (angle >= 360.0)
            {
                angle = angle - ((int)angle / 360) * 360;
            }
            return angle;
        }
    }
}
