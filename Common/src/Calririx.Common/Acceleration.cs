/*
 * Holds an acceleration as a bare double in meters per second squared, with implicit conversions
 * to and from double that carry no unit. The static constructor fills the shared Parser with the
 * accepted unit spellings before any static member is first used. Parse and the
 * StringValueConverter named in the attribute use that parser to read text. ToString writes the
 * value in whichever unit UnitsSettings currently selects.
 */
using System;
using Calririx.Common.ValueTypes;
using Calririx.Common.Extensions;

namespace Calririx.Common
{
	[System.ComponentModel.TypeConverter(typeof(StringValueConverter<Acceleration>))]
	public struct Acceleration : IPhysicalQuantity
	{
		public Acceleration(double value)
		{
			this.value = value;
		}

		private double value;
        /// <summary>
        /// The reference can be assigned only in the static constructor, and the same instance
        /// serves Parse and StringValueConverter.
        /// </summary>
        public static readonly ValueParser Parser;

		public double Value
		{
			get{ return value; }
		}

		public static implicit operator double(Acceleration a)
		{
			return a.value;
		}

		public static implicit operator Acceleration(double a)
		{
			return new Acceleration(a);
		}

		public static object Parse(string p)
		{
			return Parser.Parse(p);
		}

        static Acceleration()
        {
            Parser = new ValueParser();
            Parser.AddUnit("m*s^-2", 1.0);
            // Each factor is the m/s² value of one unit: 1 km/h² = 1000 m / (3600 s)² ≈ 7.716e-5
            // m/s².
            Parser.AddUnit("km*h^-2", 1000.0 / (3600.0 * 3600.0));
            // The same two units are registered again in dot-operator, slash and superscript
            // spellings, so each of these written forms has its own entry.
            Parser.AddUnit("m" + StringExtension.DotOperator + "s^-2", 1.0);
            Parser.AddUnit("km" + StringExtension.DotOperator + "h^-2", 1000.0 / (3600.0 * 3600.0));
            Parser.AddUnit("m/s^2", 1.0);
            Parser.AddUnit("km/h^2", 1000.0 / (3600.0 * 3600.0));
            Parser.AddUnit("m*s" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptTwo, 1.0);
            Parser.AddUnit("km*h" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptTwo, 1000.0 / (3600.0 * 3600.0));
            Parser.AddUnit("m" + StringExtension.DotOperator + "s" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptTwo, 1.0);
            Parser.AddUnit("km" + StringExtension.DotOperator + "h" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptTwo, 1000.0 / (3600.0 * 3600.0));
            Parser.AddUnit("m/s" + StringExtension.SuperscriptTwo, 1.0);
            Parser.AddUnit("km/h" + StringExtension.SuperscriptTwo, 1000.0 / (3600.0 * 3600.0));
        }

		public override string ToString()
		{
			// The output unit comes from the global UnitsSettings, so the same value prints
			// differently when that setting changes; any other unit value throws
			// ArgumentException.
			AccelerationUnit accelerationUnit = UnitsSettings.Instance.Acceleration;
			switch(accelerationUnit)
			{
                case AccelerationUnit.MetersPerSecond2:
                    return String.Format("{0:f02} m" + StringExtension.DotOperator + "s" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptTwo, value);

				case AccelerationUnit.KilemetersPerHour2:
                    // Converts back from m/s² by multiplying by 3600² and dividing by 1000, so a
                    // stored 1 m/s² prints as 12960.00 km/h², using the current culture.
                    return String.Format("{0:f02} km" + StringExtension.DotOperator + "h" + StringExtension.SuperscriptMinus + StringExtension.SuperscriptTwo, value * 60.0 * 60.0 * 60.0 * 60.0 / 1000.0); 

				default:
					throw new ArgumentException("Nepodporovaná jednotka zrychlení.");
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
