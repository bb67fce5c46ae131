using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Provides a TypeConverter to convert <see cref="ColumnHeader"/> objects to and
    /// from various other representations.
    /// </summary>
    public class ColumnHeaderConverter : TypeConverter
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
            // Both destinations are handled in ConvertTo; everything else goes to the base
            // converter.
            if ((destinationType == typeof(InstanceDescriptor)) || (destinationType == typeof(string)))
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
            // Throws for null or non-ColumnHeader values.
            ColumnHeader header = (ColumnHeader)value;

            if (destinationType == typeof(InstanceDescriptor))
            {
                // Expects a public ColumnHeader(string, int, HorizontalAlignment) constructor; a
                // different signature leaves info null.
                ConstructorInfo info = typeof(ColumnHeader).GetConstructor(new Type[] { typeof(string), typeof(int), typeof(HorizontalAlignment) });
                // Passes text, width and alignment in constructor order. The false flag lets the
                // serializer also write the remaining properties.
                converted = new InstanceDescriptor(info, new object[] { header.Text, header.Width, header.TextAlignment }, false);
            }
            else if (destinationType == typeof(string))
            {
                // Display text is just the type name, for example "(ColumnHeader)".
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
            // Exposes the header's own properties for editing in the grid.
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
