using System;
using System.ComponentModel;
using System.Globalization;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Provides a TypeConverter to convert <see cref="CellStyle"/> objects to and
    /// from various other representations.
    /// </summary>
    public class CellStyleConverter : TypeConverter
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
            // InstanceDescriptor lets the designer serializer write constructor code for the
            // style; string gives the property grid its display text.
            if ( (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) || (destinationType == typeof(string)) )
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

            // The cast throws InvalidCastException for any value that is not a CellStyle, whatever
            // the destination type; null passes, and shows as an empty string.
            CellStyle style = (CellStyle)value;

            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                // Serializes through the parameterless constructor with no arguments, so the
                // generated code only recreates an empty CellStyle and carries none of its
                // property values.
                System.Reflection.ConstructorInfo info = typeof(CellStyle).GetConstructor(System.Type.EmptyTypes);
                // The false flag marks the description as incomplete, so the serializer goes on to
                // write the remaining properties.
                converted = new System.ComponentModel.Design.Serialization.InstanceDescriptor(info, null, false);
            }
            else if (destinationType == typeof(string) && value != null)
            {
                // The grid shows only the runtime type name in parentheses, for example
                // "(CellStyle)", never the style's values.
                converted = string.Format("({0})", value.GetType().Name);
            }
            else
            {
                converted = base.ConvertTo(context, culture, value, destinationType);
            }

            return converted;
        }

        /// <summary>
        /// Returns a collection of property descriptions for the object given.
        /// </summary>
        /// <param name="context">..</param>
        /// <param name="value">..</param>
        /// <param name="attributes">..</param>
        /// <returns>A <see cref="PropertyDescriptorCollection"/> containing the <see cref="PropertyDescriptor"/>s.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Returns the value's own properties filtered by the given attributes so the grid can
            // expand the style in place.
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// Gets a value indicating whether this converter will return a <see cref="PropertyDescriptorCollection"/>
        /// for the given values.
        /// </summary>
        /// <param name="context">..</param>
        /// <returns><see langword="true"/> if the values are supported; otherwise, <see langword="false"/>.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Always true, which gives the style an expandable node in the property grid.
            return true;
        }

        #endregion [ Methods ]
    }
}
