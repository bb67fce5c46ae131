using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Provides a TypeConverter to convert <see cref="RowStyle"/> objects to and
    /// from various other representations.
    /// </summary>
    public class RowStyleConverter : TypeConverter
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

            // Throws for null or non-RowStyle values.
            RowStyle style = (RowStyle)value;

            if (destinationType == typeof(InstanceDescriptor))
            {
                // Argument types must match the RowStyle constructor in this order: default style,
                // border, cell styles, mappings.
                ConstructorInfo info = typeof(RowStyle).GetConstructor(new Type[] { typeof(CellStyle), typeof(BorderStyle), typeof(CellStyle[]), typeof(CellStyleMapping[]) });
                // The collections are copied into arrays to match the array parameters. A count of
                // zero gives empty arrays, not null.
                CellStyle[] styles = new CellStyle[style.CellStyles.Count];
                for (int i = 0; i < style.CellStyles.Count; i++)
                {
                    styles[i] = style.CellStyles[i];
                }

                CellStyleMapping[] mappings = new CellStyleMapping[style.CellStyleMappings.Count];
                for (int i = 0; i < style.CellStyleMappings.Count; i++)
                {
                    mappings[i] = style.CellStyleMappings[i];
                }

                // No completeness flag is passed, so the descriptor counts as complete and
                // properties beyond these four are not written.
                converted = new InstanceDescriptor(info, new object[] { style.CellStyleDefault, style.BorderStyle, styles, mappings });
            }
            else if (destinationType == typeof(string))
            {
                // Display text is just the type name, for example "(RowStyle)".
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
            // Lets the grid expand the row style's own properties.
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
            return true;
        }

        #endregion [ Methods ]
    }
}
