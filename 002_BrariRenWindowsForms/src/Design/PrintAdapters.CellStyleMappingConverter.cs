using System;
using System.ComponentModel;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Converts a <see cref="CellStyleMapping"/> from one data type to another.
    /// </summary>
    public class CellStyleMappingConverter : TypeConverter
    {
        /// <summary>
        /// Gets a value indicating whether this converter will return a <see cref="PropertyDescriptorCollection"/>
        /// for the given values.
        /// </summary>
        /// <param name="context">..</param>
        /// <returns><see langword="true"/> if the values are supported; otherwise, <see langword="false"/>.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Always true, which makes the mapping expandable in the grid.
            return true;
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
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to the given destination type using the context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destType">A <see cref="Type"/> that represents the type you want to convert to.</param>
        /// <returns>
        /// <see langword="true"/> if this converter can perform the conversion; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }

            if (destType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destType);
        }

        /// <summary>
        /// Converts the given value object to the specified destination type using the specified context and arguments.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">..</param>
        /// <param name="value">..</param>
        /// <param name="destType">..</param>
        /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            object converted = null;
            // Throws for non-CellStyleMapping values before any destination type is checked; null
            // passes, and shows as an empty string.
            CellStyleMapping mapping = (CellStyleMapping)value;

            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                // This signature (int, ColumnIndexNumbering, string) has to match a public
                // CellStyleMapping constructor; if it does not, info is null and the descriptor
                // cannot be used.
                System.Reflection.ConstructorInfo info = typeof(CellStyleMapping).GetConstructor(new Type[] { typeof(int), typeof(ColumnIndexNumbering), typeof(string) });
                // Argument order follows the constructor: column index, numbering, then style
                // name. There is no completeness flag, so the description counts as complete and
                // no other properties are written.
                converted = new System.ComponentModel.Design.Serialization.InstanceDescriptor(info, new object[] { mapping.ColumnIndex, mapping.ColumnIndexNumbering, mapping.CellStyleName });
            }
            else if (destType == typeof(string) && value != null)
            {
                // Display text is just the type name, for example "(CellStyleMapping)".
                converted = string.Format("({0})", value.GetType().Name);
            }
            else
            {
                converted = base.ConvertTo(context, culture, value, destType);
            }

            return converted;
        }
    }
}
