/*
 * Gives DefaultableSingle a text form for the property grid and designer. Incoming strings are
 * trimmed and passed to DefaultableSingle.Parse with the caller's culture. Outgoing values go
 * through their IFormattable form with a null format and that same culture. Any other source or
 * destination type is left to TypeConverter's defaults.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BrariRen.Design
{
    /// <summary>
    /// Converts DefaultableSingle to and from text. The unset value is the empty string.
    /// </summary>
    public class DefaultableSingleTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            // Trimming first keeps spaces typed around a value in the grid from reaching Parse.
            if (text != null)
                return DefaultableSingle.Parse(text.Trim(), culture);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DefaultableSingle)
                return ((IFormattable)value).ToString(null, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
