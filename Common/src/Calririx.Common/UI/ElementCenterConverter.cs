/*
 * Lets XAML and other TypeConverter users turn a string into an ElementCenter and back. Strings
 * are always parsed with the invariant culture, while output uses the culture passed in. Any other
 * source or target type falls through to the base TypeConverter.
 */
using System.ComponentModel;
using System.Globalization;

namespace Calririx.Common.UI
{
    /// <summary>
    /// Konvertor pro xaml na strukturu pro center elementu
    /// </summary>
    public class ElementCenterConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // Only string is added here; other types keep the base answer.
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The culture argument is not used, so the same text parses the same way on any
                // machine.
                return ElementCenter.Parse((string)value, CultureInfo.InvariantCulture);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value is cast directly, so it must already be an ElementCenter.
                return ((ElementCenter)value).ToString(culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
