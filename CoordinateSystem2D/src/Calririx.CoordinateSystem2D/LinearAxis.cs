/*
 * Axis with an optional sign flip whose ticks fall on powers of SpacingBase. GetAxisLabels finds
 * the smallest power of the base not below minSpacing and uses it as the big step, with the next
 * lower power as the small step. It passes these steps and LabelFormatter to the inherited
 * GenerateLabels. When Reverse is set, Transform and TransformBack both negate values, so each
 * undoes the other.
 */
using System;
using System.Linq;
using System.Windows;

namespace Calririx.CoordinateSystem2D
{
	public class LinearAxis : AxisDefinition
	{
		public static readonly DependencyProperty LabelFormatterProperty =
			DependencyProperty.Register("LabelFormatter", typeof(Func<double, string>), typeof(LinearAxis),
		                            new PropertyMetadata(null, AxisDefinition.AxisChanged));

		public Func<double, string> LabelFormatter {
			get { return (Func<double, string>)GetValue(LabelFormatterProperty); }
			set { SetValue(LabelFormatterProperty, value); }
		}


		/// <summary>
		/// Defaults to 10; CoerceSpacingBase turns values of 1 or less into 10.
		/// </summary>
		public static readonly DependencyProperty SpacingBaseProperty =
			DependencyProperty.Register("SpacingBase", typeof(int), typeof(LinearAxis),
		                            new PropertyMetadata(10, AxisDefinition.AxisChanged, CoerceSpacingBase));

		public int SpacingBase {
			get { return (int)GetValue(SpacingBaseProperty); }
			set { SetValue(SpacingBaseProperty, value); }
		}

		public static readonly DependencyProperty ReverseProperty =
			DependencyProperty.Register("Reverse", typeof(bool), typeof(LinearAxis),
		                            new PropertyMetadata(false, AxisDefinition.AxisChanged));

		public bool Reverse {
			get { return (bool)GetValue(ReverseProperty); }
			set { SetValue(ReverseProperty, value); }
		}
		
		/// <summary>
		/// A base of 1 makes Math.Log(SpacingBase) zero, and lower bases give an infinite or NaN
		/// logarithm, so they are stored as 10; e.g. 0 or -3 become 10.
		/// </summary>
		public static object CoerceSpacingBase(DependencyObject d, object baseValue)
		{
			int b = (int)baseValue;
			if (b <= 1) {
				return 10;
			}
			return b;
		}
		
		public override GetAxisLabelsResult GetAxisLabels(double from, double to, double minSpacing)
		{
			// Base 10 with minSpacing 37: log10 37 = 1.57, ceiling 2, so stepBig is 100 and
			// stepSmall 10. Base 2 with minSpacing 5 gives exponent 3 and steps 8 and 4.
			var b = Math.Ceiling(Math.Log(minSpacing) / Math.Log(SpacingBase));
			var stepBig = Math.Pow(SpacingBase, b);
			var stepSmall = Math.Pow(SpacingBase, b - 1);
			
			var steps = new CalculateStepsResult ();
			steps.Reverse = Reverse;
			// No medium step is set here; AutoMediumStep leaves it to the shared label generation.
			steps.AutoMediumStep = true;
			steps.LargeZero = true;
			steps.formatterBig = LabelFormatter;
			steps.formatterLarge = LabelFormatter;
			steps.stepBig = stepBig;
			steps.stepSmall = stepSmall;
			return new GetAxisLabelsResult(Caption, (GenerateLabels(from, to, steps).ToArray()));
		}
		
		public override double Transform (double value)
		{
			if (Reverse) {
				return -value;
			}
			return value;
		}
		
		public override double TransformBack (double value)
		{
			if (Reverse) {
				return -value;
			}
			return value;
		}

		/// <summary>
		/// Falls back to the current culture's default double formatting when no formatter is set.
		/// </summary>
		private string GetLabelText(double current) {
			if (ReferenceEquals(LabelFormatter, null)) {
				return current.ToString();
			}
			return LabelFormatter(current);
		}
		
		#region LabelFullFormatter

		/// <summary>
		/// Has no change callback, so setting it does not run AxisChanged; it is read on each
		/// GetLabelTextFull call.
		/// </summary>
		public static readonly DependencyProperty LabelFullFormatterProperty =
			DependencyProperty.Register("LabelFullFormatter", typeof(Func<double, string>), typeof(AxisDefinition),
		                            new UIPropertyMetadata(null));

		public Func<double, string> LabelFullFormatter {
			get { return (Func<double, string>)GetValue(LabelFullFormatterProperty); }
			set { SetValue(LabelFullFormatterProperty, value); }
		}

		public override string GetLabelTextFull(double value)
		{
			if (LabelFullFormatter == null) {
				return value.ToString();
			}

			return LabelFullFormatter(value);
		}
		#endregion

		protected override Freezable CreateInstanceCore ()
		{
			return new LinearAxis();
		}
	}
}
