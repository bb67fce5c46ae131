/*
 * Describes a LineStyle for designer code generation as one constructor call carrying colour, dash
 * style, visibility, width, dash cap and both line caps, leaving every other conversion to
 * BorderStyleConverter.
 */
namespace BrariRen.Windows.Forms.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;

    /// <summary>
    /// Expands a LineStyle in the property grid and serializes it through its full constructor.
    /// </summary>
    public class LineStyleConverter : BorderStyleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                LineStyle ls = (LineStyle)value;
                // The seven types must stay in the same order as the seven values below. True
                // marks the call as complete, so no property assignments follow it.
                return new InstanceDescriptor(typeof(LineStyle).GetConstructor(new Type[] {
                    typeof(Color), typeof(DashStyle), typeof(bool), typeof(float), typeof(DashCap), typeof(LineCap), typeof(LineCap) }),
                    new object[] { ls.Color, ls.Style, ls.Visible, ls.Width, ls.DashCap, ls.StartCap, ls.EndCap }, true);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
