/*
 * Holds a speed as a bare double in meters per second, with implicit conversions to and from
 * double that carry no unit. The static constructor registers the accepted unit spellings with the
 * shared Parser, which StringValueConverter uses to read text. ToString writes the value in the
 * unit chosen by the global UnitsSettings and throws for any unit it does not handle.
 */
using System;
using Calririx.Common.ValueTypes;
using Calririx.Common.Extensions;

namespace Calririx.Common
{
	[System.ComponentModel.TypeConverter(typeof(StringValueConverter<Speed>))]
	public struct Speed : IPhysicalQuantity
	{
		public Speed(double value)
		{
			this.value = value;
		}

		private double value;
        public static readonly ValueParser Parser;

		public double Value
		{
			get{ return value; }
		}

		public static implicit operator double(Speed s)
		{
			return s.value;
		}

		public static implicit operator Speed(double a)
		{
			return new Speed(a);
		}


        static Speed()
        {
            Parser = new ValueParser();
            Parser.AddUnit("m*s^-1", 1.0);
            // One km/h is 1000 m / 3600 s, so its factor is 1/3.6 ≈ 0.2778 m/s; 36 km/h thus
            // corresponds to 10 m/s.
            Parser.AddUnit("km*h^-1", (1.0 / 3.6));
            // Each unit also gets dot-operator, slash and superscript spellings, all with the same
            // factor.
            Parser.AddUnit("m" + StringExtension.DotOperator + "s^-1", 1.0);
            Parser.AddUnit("km" + StringExtension.DotOperator + "h^-1", (1.0 / 3.6));
            Parser.AddUnit("m/s", 1.0);
            Parser.AddUnit("km/h", (1.0 / 3.6));
            Parser.AddUnit("m/s^1", 1.0);
            Parser.AddUnit("km/h^1", (1.0 / 3.6));
            Parser.AddUnit("m*s" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptOne, 1.0);
            Parser.AddUnit("km*h" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptOne, (1.0 / 3.6));
            Parser.AddUnit("m" + StringExtension.DotOperator + "s" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptOne, 1.0);
            Parser.AddUnit("km" + StringExtension.DotOperator + "h" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptOne, (1.0 / 3.6));
            Parser.AddUnit("m/s", 1.0);
            Parser.AddUnit("km/h", (1.0 / 3.6));
            Parser.AddUnit("m/s" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptOne, 1.0);
            Parser.AddUnit("km/h" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptOne, (1.0 / 3.6));
        }


		public override string ToString()
		{
			SpeedUnit unit = UnitsSettings.Instance.Speed;

			switch (unit)
			{
				case SpeedUnit.MetersPerSecond:
					return String.Format("{0:f02} m/s", value);

				case SpeedUnit.KilometersPerHour:
					// Multiplying by 3.6 reverses that factor: a stored 10 m/s prints as 36.00
					// km/h.
					return String.Format("{0:f02} km/h", value * 3.6);
					
				default:
					throw new ArgumentException("Nepodporovaná jednotka rychlosti.");
			}
		}


		#region IPhysicalQuantity Members

		public double GetValue()
		{
			return value;
		}

		#endregion
	}
}
