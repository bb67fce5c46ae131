using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Provides a TypeConverter to convert <see cref="TableStyle"/> objects to and
    /// from various other representations.
    /// </summary>
    public class TableStyleConverter : TypeConverter
    {
        #region [ Methods ]

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to the given destination type using the context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
        /// <returns>
        /// <see langword="true"/> if this converter can perform the conversion; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if ( (destinationType == typeof(InstanceDescriptor)) || (destinationType == typeof(string)) )
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified destination type using the specified context and arguments.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">..</param>
        /// <param name="value">..</param>
        /// <param name="destinationType">..</param>
        /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            object converted = null;

            // Throws for null or non-TableStyle values.
            TableStyle style = (TableStyle)value;

            if (destinationType == typeof(InstanceDescriptor))
            {
                // Serializes only as a parameterless construction.
                ConstructorInfo info = typeof(TableStyle).GetConstructor(Type.EmptyTypes);
                // The false flag makes the serializer write the style's properties after the
                // constructor call.
                converted = new InstanceDescriptor(info, null, false);
            }
            else if (destinationType == typeof(string))
            {
                // Display text is just the type name, for example "(TableStyle)".
                converted = string.Format("({0})", value.GetType().Name);
            }
            else
            {
                converted = base.ConvertTo(context, culture, value, destinationType);
            }

            return converted;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        #endregion [ Methods ]
    }
}
