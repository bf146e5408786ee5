using System;

namespace Calririx.CoordinateSystem2D
{
	/// <summary>
	/// Plain result holder that computes nothing; every property starts at zero, false or null
	/// until set, so a partly filled instance is possible.
	/// </summary>
	public class CalculateStepsResult
	{
		/// <summary>
		/// Грубый шаг
		/// </summary>
		public double stepLarge { get; set; }
		/// <summary>
		/// Счётные линии
		/// </summary>
		public double stepBig { get; set; }
		/// <summary>
		/// Линии меньше счётных
		/// </summary>
		public double stepMedium { get; set; }
		/// <summary>
		/// Ещё меньше
		/// </summary>
		public double stepSmall { get; set; }
		/// <summary>
		/// Автоматическое вычисление дополнительного шага
		/// </summary>
		public bool AutoMediumStep { get; set; }
		/// <summary>
		/// Делегат форматирования
		/// </summary>
		public Func<double, string> formatterLarge { get; set; }
		/// <summary>
		/// Делегат форматирования
		/// </summary>
		public Func<double, string> formatterBig { get; set; }
		/// <summary>
		/// Ноль на грубой линии
		/// </summary>
		public bool LargeZero { get; set; }
		/// <summary>
		/// Like the formatter delegates, this is null unless assigned, so check it before calling.
		/// </summary>
		public Func<double, bool> largeLabelSelector { get; set; }
		public bool Reverse { get; set; }
	}
}
