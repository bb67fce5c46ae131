/*
 * Lets the designer expand a BorderStyle property in the grid, show it as its type name in
 * parentheses, and serialize it as a call to BorderStyle's public parameterless constructor.
 */
namespace BrariRen.Windows.Forms.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.Reflection;

    /// <summary>
    /// Converts class to C# source code.
    /// </summary>
    public class BorderStyleConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            object o = null;
            if (destinationType == typeof(InstanceDescriptor))
            {
                // The false argument marks the descriptor as incomplete, so the code serializer
                // follows the construction with assignments of the individual property values.
                ConstructorInfo ci = typeof(BorderStyle).GetConstructor(System.Type.EmptyTypes);
                o = new InstanceDescriptor(ci, null, false);
            }
            else if (destinationType == typeof(string))
            {
                // A BorderStyle value shows as "(BorderStyle)"; the invariant culture keeps the
                // text the same on every machine.
                o = string.Format(CultureInfo.InvariantCulture, "({0})", value.GetType().Name);
            }
            else
                o = base.ConvertTo(context, culture, value, destinationType);

            return o;
        }
    }
}
