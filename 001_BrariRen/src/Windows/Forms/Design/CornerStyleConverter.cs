/*
 * Adds designer code generation on top of what BorderStyleConverter provides, turning a
 * CornerStyle into a call to its constructor with radii, corner type and line style; every other
 * conversion goes to the base converter.
 */
namespace BrariRen.Windows.Forms.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Globalization;

    /// <summary>
    /// Expands a CornerStyle in the property grid and serializes it through its full constructor.
    /// </summary>
    public class CornerStyleConverter : BorderStyleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                CornerStyle cs = (CornerStyle)value;
                // True marks the description as complete, so the designer writes no property
                // assignments after the constructor call.
                return new InstanceDescriptor(typeof(CornerStyle).GetConstructor(new Type[] { typeof(Size), typeof(CornerType), typeof(LineStyle) }),
                    new object[] { cs.BorderCornerRadii, cs.CornerType, cs.LineStyle }, true);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
