/*
 * Draws a TextBox onto a page from its properties, without asking the control to paint itself.
 * InitializeKnownTypes registers TextBox with options requiring a visible control and marking this
 * method as the one that draws the children. PrintControl moves the origin to the bounds' corner
 * inside a graphics container, then draws the background, the border and the text in that order,
 * so the text lands on top. The finally block ends the container even when drawing throws, so the
 * translation never leaks into later drawing on the same Graphics.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Draws the whole of a TextBox from its own state: background, border and text (masked for
    /// passwords), wrapped when it is multiline with word wrap. Its children are part of that drawing.
    /// </summary>
    public class PrintMethodPrint_TextBox : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresVisibleControl
                | PrintMethodOptions.RequiresPrintChildren;
            this.AddSupportedType(typeof(TextBox));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);
            TextBox textBox = (TextBox)control;

            GraphicsContainer container = graphics.BeginContainer();
            graphics.TranslateTransform(bounds.X, bounds.Y);
            try
            {
                FillClientRectangle(graphics, textBox, Point.Empty, textBox.Size - textBox.ClientSize);
                PrintBorder(graphics, textBox, textBox.BorderStyle, Size.Empty);

                // Inset is the border thickness plus one pixel: Fixed3D gives 2 + 1 = 3,
                // FixedSingle 2, None 1; a 100x20 Fixed3D box gets text bounds (3, 3, 94, 14).
                int inset = (textBox.BorderStyle == BorderStyle.Fixed3D ? 2 : textBox.BorderStyle == BorderStyle.FixedSingle ? 1 : 0) + 1;
                Rectangle textBounds = Rectangle.Inflate(new Rectangle(Point.Empty, textBox.Size), -inset, -inset);
                string text = textBox.Text;
                if (textBox.PasswordChar != '\0' || textBox.UseSystemPasswordChar)
                {
                    // The mask keeps the text's length, one mask character per character;
                    // UseSystemPasswordChar takes precedence over PasswordChar and masks with a
                    // black circle.
                    text = new string(textBox.UseSystemPasswordChar ? '\u25CF' : textBox.PasswordChar, text.Length);
                }

                // A disabled box draws its text in the system grey text colour instead of its
                // ForeColor.
                using (StringFormat format = new StringFormat())
                using (Brush brush = new SolidBrush(textBox.Enabled ? textBox.ForeColor : SystemColors.GrayText))
                {
                    format.Alignment = ToStringAlignment(RtlTranslateHorizontal(textBox.TextAlign, textBox.RightToLeft));
                    // Only a multiline box with WordWrap on wraps; a single-line box, or a
                    // multiline one without wrap, keeps each line unwrapped within the text
                    // bounds.
                    if (!textBox.Multiline || !textBox.WordWrap)
                    {
                        format.FormatFlags |= StringFormatFlags.NoWrap;
                    }
                    graphics.DrawString(text, textBox.Font, brush, textBounds, format);
                }
            }
            finally
            {
                graphics.EndContainer(container);
            }
        }
    }
}
