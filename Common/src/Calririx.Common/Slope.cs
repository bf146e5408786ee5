/*
 * Holds a slope as its tangent (rise over run) and shows or parses it in degrees, percent or per
 * mille. ToString picks the unit from the shared UnitsSettings, and the static Parser maps each
 * unit suffix back to a tangent.
 */
using System;
using Calririx.Common.ValueTypes;
using System.ComponentModel;

namespace Calririx.Common
{
    [TypeConverter(typeof(StringValueConverter<Slope>))]
    public struct Slope : IPhysicalQuantity
    {
        double value;
        public static readonly ValueParser Parser;

        public Slope(double value)
        {
            this.value = value;
        }

        public double Degrees
        {
            get
            {
                // The angle comes from the arctangent, so a tangent of 1 gives 45 degrees.
                return MathEx.ToDegrees(Math.Atan(value));
            }
        }

        public double Tangens
        {
            get
            {
                return value;
            }
        }

        public static implicit operator double(Slope s)
        {
            return s.Tangens;
        }

        public static implicit operator Slope(double a)
        {
            return new Slope(a);
        }

        public override string ToString()
        {
            switch (UnitsSettings.Instance.Slope)
            {
                case SlopeUnit.Degree:
                    return String.Format("{0:f02} °", this.Degrees);

                case SlopeUnit.Percentage:
                    // The p format multiplies by 100, so a tangent of 0.05 shows as 5.00 percent.
                    return String.Format("{0:p02}", this.Tangens);

                case SlopeUnit.PerMille:
                    // Per mille is the tangent times 1000, so 0.05 shows as 50.00.
                    return String.Format("{0:f02} " + Extensions.StringExtension.PerMille, this.Tangens * 1000);

                default:
                    throw new ArgumentException("Nepodporovaná jednotka rychlosti.");
            }
        }


        static Slope()
        {
            Parser = new ValueParser();
            // Degree input goes through tan, so 45 parses to a tangent of about 1; percent and per
            // mille are plain factors.
            Parser.AddUnit("°", d => Math.Tan(MathEx.ToRadians(d)));
            Parser.AddUnit("%", 0.01);
            Parser.AddUnit(Extensions.StringExtension.PerMille, 0.001);
        }

        public double GetValue()
        {
            return this.value;
        }
    }
}
