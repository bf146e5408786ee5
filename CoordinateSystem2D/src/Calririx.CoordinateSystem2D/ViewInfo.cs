/*
 * Changes the view's center and zoom on request from code or the mouse, either at once or through
 * a 500 ms animation. All paths end in the private SetView, which builds a new ViewDefinition and
 * either assigns it or starts an AnimationClock whose ticks write interpolated definitions into
 * Definition. The base class's SetView path, used by SetBounds and SetZoom, never animates. Move
 * and ZoomByMouse animate unless Animations is Disabled or the caller suppresses it.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Calririx.Common;

namespace Calririx.CoordinateSystem2D
{
	public class ViewInfo : ViewInfoBase
	{
		public ViewInfo(out SetPropertyHandler updater) : base(out updater) { }

		/// <summary>
		/// Двигает объездной графиком на расстояние, выраженное как экранные значения координат
		/// </summary>
		/// <param name="v">Двигает объездной графиком на расстояние, выраженное как экранные значения координат</param>
		public void Move(Vector v, bool suppressAnim = false)
		{
			// Получаем "внтренний" вектор на основании экранного
			// (используется при перемещении мышью)
			Point newCenter = new Point(CenterInternal.X + v.X / ZoomX, CenterInternal.Y + v.Y / ZoomY);
			// Установить новый вид с новым центром
			SetView(newCenter, Definition.ZoomX, Definition.ZoomY, suppressAnim);
		}

		/// <summary>
		/// Converts both corners to internal coordinates, centers on their midpoint and picks
		/// per-axis zooms that fit the box into the area. For example, internal corners (0,0) and
		/// (100,50) in a 200×200 area give center (50,25), zoomX 2 and zoomY 4; sameXY makes both 2
		/// so the whole box stays visible. Identical corners fall back to zoom 1.
		/// </summary>
		public void SetBounds(Point minPoint, Point maxPoint, bool sameXY)
		{
			Point lt = Transform(minPoint);
			Point rb = Transform(maxPoint);

			Point center = new Point(lt.X + (rb.X - lt.X) / 2, lt.Y + (rb.Y - lt.Y) / 2);

			double zoomX, zoomY;
			if (lt == rb)
			{
				zoomX = 1;
				zoomY = 1;
			}
			else
			{
				zoomX = AreaWidthDip / Math.Abs(rb.X - lt.X);
				zoomY = AreaHeightDip / Math.Abs(rb.Y - lt.Y);
			}

			// эксперимент
			if (sameXY)
			{
				double minZoom = Math.Min(zoomX, zoomY);
				zoomX = minZoom;
				zoomY = minZoom;
			}
			// bounds with no width or no height: sameXY took the other axis' zoom, else that axis zooms as a single point does
			if (double.IsInfinity(zoomX)) zoomX = 1;
			if (double.IsInfinity(zoomY)) zoomY = 1;

			SetView(center, zoomX, zoomY);
		}

		/// <summary>
		/// Screen Y grows downward while internal Y grows upward, so the Y part is negated before
		/// the move, which always applies without animation.
		/// </summary>
		public void MoveByMouse(Vector v)
		{
			Move(new Vector(v.X, -v.Y), true);
		}

		/// <summary>
		/// Each step doubles the zoom, or halves it when negative, while keeping the point under
		/// the cursor fixed. With center (0,0), cursor at internal (10,0) and zoom 1→2, v is
		/// (-10,0) and the new center is (5,0), so the cursor stays 10 DIP right of center.
		/// </summary>
		public void ZoomByMouse(Point relativePoint, int zoomSteps)
		{
			double zoomx = ZoomX * Math.Pow(2, zoomSteps);
			double zoomy = ZoomY * Math.Pow(2, zoomSteps);
			CoerceZoom(ref zoomx, ref zoomy);

			Point zoomCenter = FromRelativeToInternal(relativePoint);
			Vector v = CenterInternal - zoomCenter;
			Point newCenter = zoomCenter + new Vector(v.X * (ZoomX / zoomx), v.Y * (ZoomY / zoomy));

			SetView(newCenter, zoomx, zoomy, false);
		}

		public override void SetZoom(double x, double y)
		{
			CoerceZoom(ref x, ref y);
			SetView(Definition.Center, x, y);
		}

		private void CoerceZoom(ref double x, ref double y)
		{
			// Ни че не происходит
			// Метод не имеет смысла
		}


		#region SetView

		private void SetView(Point newCenter, double zoomX, double zoomY, bool suppressAnim)
		{
			CoerceZoom(ref zoomX, ref zoomY);

			ViewInfoBase.ViewDefinition vi = new ViewDefinition(newCenter, zoomX, zoomY);

			// BeginAnimation(null) stops any running clock so it can't overwrite this definition
			// on a later tick.
			if (suppressAnim || Animations == ViewAnimationMode.Disabled)
			{
				BeginAnimation(null);
				Definition = vi;
				OnChangeCompleted();
			}
			else
			{
				// From must be read before Definition is replaced below. Definition is then set to
				// the target at once, and each clock tick overwrites it with the interpolated
				// value.
				var animation = new ViewAnimation()
				{
					From = Definition,
					To = vi,
					Duration = TimeSpan.FromMilliseconds(500)
				};
				// LowPerformance keeps the 500 ms duration but asks for only about 5 frames per
				// second.
				if (Animations == ViewAnimationMode.LowPerformance)
					Timeline.SetDesiredFrameRate(animation, 5);
				BeginAnimation(animation);
				Definition = vi;
			}
		}

		private static readonly DependencyPropertyKey AnimationsPropertyKey =
			DependencyProperty.RegisterReadOnly("Animations", typeof(ViewAnimationMode), typeof(ViewInfo), new PropertyMetadata(ViewAnimationMode.Enabled));
		public static readonly DependencyProperty AnimationsProperty = AnimationsPropertyKey.DependencyProperty;

		AnimationClock animClock;

		public ViewAnimationMode Animations
		{
			get { return (ViewAnimationMode)GetValue(AnimationsProperty); }
			protected set { SetValue(AnimationsPropertyKey, value); }
		}

		void BeginAnimation(ViewAnimation anim)
		{
			// Only one clock may drive Definition; the old one is unhooked first, which also
			// raises ChangeCompleted.
			if (animClock != null)
				StopAnim();
			if (anim != null)
			{
				animClock = anim.CreateClock();
				animClock.CurrentTimeInvalidated += animClock_CurrentTimeInvalidated;
				animClock.Completed += AnimCompleted;
			}
		}

		void StopAnim()
		{
			animClock.Completed -= AnimCompleted;
			animClock.CurrentTimeInvalidated -= animClock_CurrentTimeInvalidated;
			animClock = null;
			OnChangeCompleted();
		}

		void AnimCompleted(object sender, EventArgs e)
		{
			StopAnim();
		}

		private void animClock_CurrentTimeInvalidated(object sender, EventArgs e)
		{
			// Writes through the same key as the Definition setter, so every tick runs Refresh and
			// raises ViewChanged.
			SetValue(DefinitionPropertyKey, animClock.GetCurrentValue(null, null));
		}

		protected override void SetView(Point center, double zoomX, double zoomY)
		{
			SetView(center, zoomX, zoomY, true);
		}

		#endregion
	}
}
