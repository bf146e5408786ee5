/*
 * A value type wrapping a language name that is trimmed and upper-cased when constructed, with
 * equality and hashing based on that stored name. A TypeConverter lets settings store it as a
 * string and read it back through the same constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Calririx.GpxExplorer.Localization
{
    /// <summary>
    /// Three-letter ISO 639-2 name of a language ("ENG", "CES"), kept in upper case as the localization files are named.
    /// </summary>
    [TypeConverter(typeof(IsoLanguageNameConverter))]
    public struct IsoLanguageName : IEquatable<IsoLanguageName>
    {
        /// <summary>
        /// Null when built from null or as default(IsoLanguageName). IsValid is false then, and
        /// also for empty or whitespace-only input, because trimming leaves an empty string.
        /// </summary>
        private readonly string name;

        public IsoLanguageName(string name)
        {
            // ToUpperInvariant keeps the result independent of the current culture; for example, "
            // eng " becomes "ENG".
            this.name = name == null ? null : name.Trim().ToUpperInvariant();
        }

        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(name); }
        }

        public static explicit operator string(IsoLanguageName language)
        {
            return language.name;
        }

        public bool Equals(IsoLanguageName other)
        {
            return string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is IsoLanguageName && Equals((IsoLanguageName)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the stored upper-case name. A default instance and one built from null both
            // hash to 0, and string.Equals treats them as equal.
            return name == null ? 0 : name.GetHashCode();
        }

        public override string ToString()
        {
            // A null name gives an empty string, so the converter writes "" rather than null.
            // Reading "" back yields an instance whose IsValid is false.
            return name ?? string.Empty;
        }
    }

    /// <summary>
    /// Stores an <see cref="IsoLanguageName"/> as its name (user settings).
    /// </summary>
    public class IsoLanguageNameConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string ? new IsoLanguageName((string)value) : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) && value is IsoLanguageName ? value.ToString() : base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
