/*
 * Paints a RichTextBox's text as plain text, in the box's Font and ForeColor rather than the
 * formatting of its runs. After validation it moves to bounds, fills the background, draws the
 * box's own border style, and writes all of Text inside the border with a 1 px margin. The
 * graphics state is restored in a finally, and the control must be visible.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Draws the whole of a RichTextBox from its own state: background, border and its text in the
    /// control's font and colour, wrapped when WordWrap is on. Its children are part of that drawing.
    /// </summary>
    public class PrintMethodPrint_RichTextBox : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresVisibleControl
                | PrintMethodOptions.RequiresPrintChildren;
            this.AddSupportedType(typeof(RichTextBox));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);
            RichTextBox richTextBox = (RichTextBox)control;

            GraphicsContainer container = graphics.BeginContainer();
            graphics.TranslateTransform(bounds.X, bounds.Y);
            try
            {
                FillClientRectangle(graphics, richTextBox, Point.Empty, richTextBox.Size - richTextBox.ClientSize);
                PrintBorder(graphics, richTextBox, richTextBox.BorderStyle, Size.Empty);

                // The inset is the border's width plus a 1 px margin: 3 for Fixed3D, 2 for
                // FixedSingle, 1 for None. Example: a 150×60 box with Fixed3D draws its text in
                // (3, 3, 144, 54).
                int inset = (richTextBox.BorderStyle == BorderStyle.Fixed3D ? 2 : richTextBox.BorderStyle == BorderStyle.FixedSingle ? 1 : 0) + 1;
                Rectangle textBounds = Rectangle.Inflate(new Rectangle(Point.Empty, richTextBox.Size), -inset, -inset);
                // The default StringFormat wraps at the width of textBounds. Text that does not
                // fit is clipped at the rectangle's edges.
                using (StringFormat format = new StringFormat())
                using (Brush brush = new SolidBrush(richTextBox.ForeColor))
                {
                    format.Alignment = ToStringAlignment(RtlTranslateHorizontal(HorizontalAlignment.Left, richTextBox.RightToLeft));
                    // With WordWrap off, NoWrap keeps each line whole, and any part past the right
                    // edge is cut off.
                    if (!richTextBox.WordWrap)
                    {
                        format.FormatFlags |= StringFormatFlags.NoWrap;
                    }
                    graphics.DrawString(richTextBox.Text, richTextBox.Font, brush, textBounds, format);
                }
            }
            finally
            {
                graphics.EndContainer(container);
            }
        }
    }
}
