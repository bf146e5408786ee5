/*
 * Axis whose values are counts of seconds, labelled either as calendar date-times (IsDateTime
 * true) or as elapsed durations. GetAxisLabels picks a step set from minSpacing through
 * CalculateSteps and passes it to the inherited GenerateLabels. Each step set pairs tick spacings
 * with the formatters for its big and large ticks. Every formatter first rejects out-of-range
 * counts with IsValidSecondsCount. It then converts the count through CreateDateTime or
 * CreateTimeSpan according to IsDateTime.
 */
using System;
using System.Windows;
using System.Linq;

namespace Calririx.CoordinateSystem2D
{
	public class DateTimeAxis : AxisDefinition
	{
		/// <summary>
		/// Changing the flag runs AxisDefinition.AxisChanged, so labels produced afterwards switch
		/// between date and duration formatting.
		/// </summary>
		public static readonly DependencyProperty IsDateTimeProperty =
			DependencyProperty.Register("IsDateTime", typeof(bool), typeof(DateTimeAxis),
		                    new UIPropertyMetadata(false, AxisDefinition.AxisChanged));

		public override GetAxisLabelsResult GetAxisLabels(double from, double to, double minSpacing)
		{
			var steps = CalculateSteps(minSpacing);
			
			return new GetAxisLabelsResult(Caption, (GenerateLabels(from, to, steps).ToArray()));
		}
		
		/// <summary>
		/// Chooses tick spacings in seconds from the smallest allowed spacing. In each branch
		/// stepBig is at least minSpacing, and stepMedium and stepSmall subdivide it. stepLarge
		/// marks a coarser level (minute, hour or day) labelled with the full date-time. The last
		/// two branches set no large level.
		/// </summary>
		private CalculateStepsResult CalculateSteps(double minSpacing)
		{
			var steps = new CalculateStepsResult();
			steps.LargeZero = true;
			if (minSpacing <= 1) {
				steps.stepLarge = 60;
				// Smallest power of ten not below minSpacing: 0.03 gives log10 -1.52 and ceiling
				// -1, so stepBig is 0.1, medium 0.05 and small 0.01, with a full label every 60
				// seconds.
				steps.stepBig = Math.Pow(10, Math.Ceiling(Math.Log10(minSpacing)));
				steps.stepMedium = steps.stepBig / 2;
				steps.stepSmall = steps.stepBig / 10;
				steps.formatterLarge = FormatDateTime;
				steps.formatterBig = FormatSecondCount;
			}
			else if (minSpacing <= 10) {
				steps.stepLarge = 3600;
				steps.stepBig = 10;
				steps.stepMedium = 5;
				steps.stepSmall = 1;
				steps.formatterLarge = FormatDateTime;
				steps.formatterBig = FormatTimeFull;
			}
			else if (minSpacing <= 60) {
				steps.stepLarge = 3600;
				steps.stepBig = 60;
				steps.stepMedium = 30;
				steps.stepSmall = 10;
				steps.formatterLarge = FormatDateTime;
				steps.formatterBig = FormatTime;
			}
			else if (minSpacing <= 600) {
				steps.stepLarge = 86400;
				steps.stepBig = 600;
				steps.stepMedium = 300;
				steps.stepSmall = 60;
				steps.formatterLarge = FormatDateTime;
				steps.formatterBig = FormatTime;
			}
			else if (minSpacing <= 3600) {
				steps.stepLarge = 86400;
				steps.stepBig = 3600;
				steps.stepMedium = 1800;
				steps.stepSmall = 600;
				steps.formatterLarge = FormatDateTime;
				steps.formatterBig = FormatTime;
			}
			else if (minSpacing <= 14400) {
				steps.stepLarge = 86400;
				steps.stepBig = 14400;
				steps.stepMedium = 3600;
				steps.stepSmall = 1800;
				steps.formatterLarge = FormatDateTime;
				steps.formatterBig = FormatTime;
			}
			else if (minSpacing <= 86400) {
				// From here stepBig is at least a day, so there is no coarser large level and
				// formatterLarge stays null.
				steps.stepLarge = 0;
				steps.stepBig = 86400;
				steps.stepMedium = 43200;
				steps.stepSmall = 3600;
				steps.formatterLarge = null;
				steps.formatterBig = FormatDate;
			}
			else {
				steps.stepLarge = 0;
				// Same power-of-ten rule counted in days: minSpacing 200000 is 2.31 days, and
				// log10 0.36 rounds up to 1, so stepBig is 864000 (ten days), medium five days and
				// small one day.
				steps.stepBig = 86400 * Math.Pow(10, Math.Ceiling(Math.Log10(minSpacing / 86400)));
				steps.stepMedium = steps.stepBig / 2;
				steps.stepSmall = steps.stepBig / 10;
				steps.formatterLarge = null;
				steps.formatterBig = FormatDate;
			}
			return steps;
		}

		private string FormatTime(double value)
		{
			if (!IsValidSecondsCount(value)) {
				return string.Empty;
			}
			if (IsDateTime) {
				return CreateDateTime(value).ToShortTimeString();
			}
			else {
				// A duration shows only its hours within the day, so a TimeSpan of 26 hours shows
				// as 02:00.
				return CreateTimeSpan(value).ToString("hh\\:mm");
			}
		}
		
		private string FormatTimeFull(double value)
		{
			if (!IsValidSecondsCount(value)) {
				return string.Empty;
			}
			if (IsDateTime) {
				return CreateDateTime(value).ToLongTimeString();
			}
			else {
				return CreateTimeSpan(value).ToString("hh\\:mm\\:ss");
			}
		}



		/// <summary>
		/// Sub-second steps show only the seconds and milliseconds within the current minute, e.g.
		/// 75.25 seconds shows as 15.250; the minute and above appear in the large label.
		/// </summary>
		private string FormatSecondCount(double value)
		{
			if (!IsValidSecondsCount(value)) {
				return string.Empty;
			}
			if (IsDateTime) {
				return CreateDateTime(value).ToString("ss\\.fff");
			}
			else {
				return CreateTimeSpan(value).ToString("ss\\.fff");
			}
		}
		
		private string FormatDateTime(double value)
		{
			if (!IsValidSecondsCount(value)) {
				return string.Empty;
			}
			if (IsDateTime) {
				return CreateDateTime(value).ToString("g");
			}
			else {
				return CreateTimeSpan(value).ToString("g");
			}
		}
		
		private string FormatDate(double value)
		{
			if (!IsValidSecondsCount(value)) {
				return string.Empty;
			}
			if (IsDateTime) {
				return CreateDateTime(value).ToShortDateString();
			}
			else {
				// "%d" is the TimeSpan's whole-day component, so 129600 seconds (1.5 days) shows
				// as 1.
				return CreateTimeSpan(value).ToString("%d");
			}
		}
		
		/// <summary>
		/// Accepts 0 up to the whole number of seconds DateTime.MaxValue spans (the long division
		/// truncates). Negative and larger counts give empty labels instead of reaching the
		/// DateTime or TimeSpan conversions.
		/// </summary>
		private bool IsValidSecondsCount(double value)
		{
			if (value < 0) {
				return false;
			}
			if (value > DateTime.MaxValue.Ticks / TimeSpan.TicksPerSecond) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlike the tick formatters, returns the full default ToString of the DateTime or
		/// TimeSpan, behind the same range check.
		/// </summary>
		public override string GetLabelTextFull(double value)
		{
			if (!IsValidSecondsCount(value)) {
				return string.Empty;
			}
			if (IsDateTime) {
				return CreateDateTime(value).ToString();
			}
			return CreateTimeSpan(value).ToString();
		}

		/// <summary>
		/// Multiplies seconds by 10,000,000 ticks per second, so the value counts seconds from
		/// DateTime's zero tick, DateTime.MinValue.
		/// </summary>
		private DateTime CreateDateTime(double value)
		{
			return new DateTime((long)(value * 1000 * 1000 * 10));
		}
		
		private TimeSpan CreateTimeSpan(double value)
		{
			return TimeSpan.FromSeconds(value);
		}
		
		public bool IsDateTime
		{
			get { return (bool)GetValue(IsDateTimeProperty); }
			set { SetValue(IsDateTimeProperty, value); }
		}

		/// <summary>
		/// WPF Freezable cloning calls this to obtain a fresh instance of the derived type.
		/// </summary>
		protected override Freezable CreateInstanceCore ()
		{
			return new DateTimeAxis();
		}

		public DateTimeAxis()
		{
		}
	}
}
