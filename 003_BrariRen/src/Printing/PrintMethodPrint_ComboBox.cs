/*
 * Paints a ComboBox by hand with GDI+ and ControlPaint instead of asking its window to print.
 * After validation it moves the origin to bounds, fills the background and draws a 3D border. It
 * then draws a combo button at the right edge and the box's Text in the space left of it. The
 * graphics state is restored at the end, whatever happens. Only ComboBox is registered, and it
 * needs a visible control.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Draws the whole of a ComboBox from its own state: background, sunken border, its text and the
    /// drop-down button. Its children are part of that drawing.
    /// </summary>
    public class PrintMethodPrint_ComboBox : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresVisibleControl
                | PrintMethodOptions.RequiresPrintChildren;
            this.AddSupportedType(typeof(ComboBox));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);
            ComboBox comboBox = (ComboBox)control;

            // From here on, all coordinates are relative to the control's top-left corner.
            // EndContainer in the finally undoes the translation even when drawing throws.
            GraphicsContainer container = graphics.BeginContainer();
            graphics.TranslateTransform(bounds.X, bounds.Y);
            try
            {
                FillClientRectangle(graphics, comboBox, Point.Empty, comboBox.Size - comboBox.ClientSize);
                PrintBorder(graphics, comboBox, BorderStyle.Fixed3D, Size.Empty);

                // The button is as wide as the system's vertical scroll bar and sits 2 px inside
                // the right, top and bottom edges. Example: a 121×21 box with a 17 px width gives
                // a button at (102, 2, 17, 17).
                int buttonWidth = SystemInformation.VerticalScrollBarWidth;
                Rectangle button = new Rectangle(comboBox.Width - 2 - buttonWidth, 2, buttonWidth, comboBox.Height - 4);
                ControlPaint.DrawComboButton(graphics, button, comboBox.Enabled ? ButtonState.Normal : ButtonState.Inactive);

                // The text starts 3 px from the left and stops 1 px short of the button: with
                // button.Left at 102, textBounds is (3, 2, 98, 17).
                Rectangle textBounds = new Rectangle(3, 2, button.Left - 4, comboBox.Height - 4);
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                using (Brush brush = new SolidBrush(comboBox.Enabled ? comboBox.ForeColor : SystemColors.GrayText))
                {
                    // The alignment is Left, translated for the box's RightToLeft. NoWrap keeps
                    // the text on one line, and it is centred vertically.
                    format.Alignment = ToStringAlignment(RtlTranslateHorizontal(HorizontalAlignment.Left, comboBox.RightToLeft));
                    format.LineAlignment = StringAlignment.Center;
                    graphics.DrawString(comboBox.Text, comboBox.Font, brush, textBounds, format);
                }
            }
            finally
            {
                graphics.EndContainer(container);
            }
        }
    }
}
