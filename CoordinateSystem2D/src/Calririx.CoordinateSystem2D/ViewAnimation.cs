/*
 * Animates a view definition by linear interpolation between From and To. The center moves along
 * the difference vector, and both zoom factors are blended by the clock's progress.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows;

namespace Calririx.CoordinateSystem2D
{
    class ViewAnimation : AnimationTimeline
    {
        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register("From", typeof(ViewInfoBase.ViewDefinition), typeof(ViewAnimation), new UIPropertyMetadata());

        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register("To", typeof(ViewInfoBase.ViewDefinition), typeof(ViewAnimation), new UIPropertyMetadata());

        public override Type TargetPropertyType
        {
            get
            {
                return typeof(ViewInfoBase.ViewDefinition);
            }
        }

        public ViewInfoBase.ViewDefinition From
        {
            get { return (ViewInfoBase.ViewDefinition)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public ViewInfoBase.ViewDefinition To
        {
            get { return (ViewInfoBase.ViewDefinition)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        /// <summary>
        /// Freezable cloning needs this to create new instances of this animation type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ViewAnimation();
        }

        /// <summary>
        /// Uses only From and To and ignores the default origin and destination values. A null
        /// progress counts as the start. For example, a ZoomX going from 1 to 3 at progress 0.25
        /// gives 1.5.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            var vector = To.Center - From.Center;
            var zoomX = To.ZoomX - From.ZoomX;
            var zoomY = To.ZoomY - From.ZoomY;
            double progress = animationClock.CurrentProgress == null ? 0 : (double)animationClock.CurrentProgress;
            return new ViewInfoBase.ViewDefinition(From.Center + vector * progress, From.ZoomX + zoomX * progress, From.ZoomY + zoomY * progress);
        }
    }

}
