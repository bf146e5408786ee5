/*
 * Logarithmic axis: Transform maps positive values to their logarithm in LogBase, and
 * TransformBack raises LogBase to a value. Ticks are generated in log space and labelled with the
 * back-transformed value.
 */
using System;
using System.Windows;
using System.Linq;

namespace Calririx.CoordinateSystem2D
{
	public class LogAxis : AxisDefinition
	{
		public LogAxis()
		{
		}

		/// <summary>
		/// Defaults to 10; a change runs AxisChanged.
		/// </summary>
		public static readonly DependencyProperty LogBaseProperty =
			DependencyProperty.Register("LogBase", typeof(double), typeof(LogAxis),
		                    new UIPropertyMetadata(10.0, AxisDefinition.AxisChanged));

		public double LogBase
		{
			get { return (double)GetValue(LogBaseProperty); }
			set { SetValue(LogBaseProperty, value); }
		}

		public override GetAxisLabelsResult GetAxisLabels(double from, double to, double minSpacing)
		{
			var steps = new CalculateStepsResult();
			// Steps are whole exponents: minSpacing 0.4 gives 1, a tick at every power, and 2.3
			// gives 3, every third power; stepSmall equals stepBig.
			steps.stepBig = (int)Math.Ceiling(minSpacing);
			steps.stepSmall = steps.stepBig;
			// With base 10, a tick at log-space 2 is labelled "100".
			steps.formatterBig = d => TransformBack(d).ToString();
			steps.formatterLarge = steps.formatterBig;
			steps.LargeZero = true;
			
			return new GetAxisLabelsResult(Caption, (GenerateLabels(from, to, steps).ToArray()));
		}

		/// <summary>
		/// Prints the value as given, without TransformBack.
		/// </summary>
		public override string GetLabelTextFull(double value)
		{
			return value.ToString();
		}
		
		public override double Transform (double value)
		{
			// Zero and negative values have no logarithm and map to negative infinity;
			// TransformBack turns that into 0, so 0 round-trips while negatives come back as 0.
			if (value <= 0) {
				return double.NegativeInfinity;
			}
			return Math.Log(value, LogBase);
		}
		
		public override double TransformBack (double value)
		{
			if (double.IsNegativeInfinity(value)) {
				return 0;
			}
			return Math.Pow(LogBase, value);
		}

		protected override Freezable CreateInstanceCore ()
		{
			return new LogAxis();
		}
	}
}
