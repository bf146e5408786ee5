/*
 * Converts the physical quantity types to and from strings. Writing uses the value's own ToString,
 * so quantities come out in the currently configured units. Reading compares T with each supported
 * type in turn and uses that type's static Parser, with GpsCoordinates going through TryParse
 * instead. The culture argument is not used, and any other T throws.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Calririx.Common;

namespace Calririx.Common.ValueTypes
{
	public class StringValueConverter<T> : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return value.ToString();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (typeof(T) == typeof(Acceleration))
				return (Acceleration)Acceleration.Parser.Parse((string)value);

			if (typeof(T) == typeof(Azimuth))
				return (Azimuth)Azimuth.Parser.Parse((string)value);

			if (typeof(T) == typeof(Distance))
				return (Distance)Distance.Parser.Parse((string)value);

			if (typeof(T) == typeof(GpsCoordinates))
			{
				GpsCoordinates coordinates;
				// TryParse signals failure by returning false, so that case is turned into a
				// FormatException rather than returning a default value.
				if (!GpsCoordinates.TryParse((string)value, out coordinates))
					throw new FormatException("Gps souřadnice nemají správný formát.");
				return coordinates;
			}

			if (typeof(T) == typeof(Speed))
				return (Speed)Speed.Parser.Parse((string)value);

			if (typeof(T) == typeof(Slope))
				return (Slope)Slope.Parser.Parse((string)value);

			throw new Exception("Nepodporovaný typ ke konverzi.");
		}
	}
}
