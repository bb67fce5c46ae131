/*
 * Paints a DateTimePicker by hand from its properties. After validation it moves the origin to
 * bounds, fills the background and draws a 3D border. It then draws either up and down scroll
 * buttons or a combo button at the right, an optional check box at the left, and the picker's Text
 * between them. The graphics state is restored in a finally, and the control must be visible.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Draws the whole of a DateTimePicker from its own state: background, sunken border, its check box
    /// when shown, the formatted date and the drop-down (or up-down) button. Its children are part of
    /// that drawing.
    /// </summary>
    public class PrintMethodPrint_DateTimePicker : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresVisibleControl
                | PrintMethodOptions.RequiresPrintChildren;
            this.AddSupportedType(typeof(DateTimePicker));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);
            DateTimePicker picker = (DateTimePicker)control;

            GraphicsContainer container = graphics.BeginContainer();
            graphics.TranslateTransform(bounds.X, bounds.Y);
            try
            {
                FillClientRectangle(graphics, picker, Point.Empty, picker.Size - picker.ClientSize);
                PrintBorder(graphics, picker, BorderStyle.Fixed3D, Size.Empty);

                // The button area has the same geometry as the ComboBox's: the system scroll bar
                // width, 2 px in from the right, top and bottom edges.
                int buttonWidth = SystemInformation.VerticalScrollBarWidth;
                Rectangle button = new Rectangle(picker.Width - 2 - buttonWidth, 2, buttonWidth, picker.Height - 4);
                ButtonState state = picker.Enabled ? ButtonState.Normal : ButtonState.Inactive;
                if (picker.ShowUpDown)
                {
                    // With ShowUpDown, the area is split in two. The upper button gets Height/2
                    // rounded down and the lower one the rest, so a height of 17 gives 8 and 9.
                    Rectangle up = new Rectangle(button.X, button.Y, button.Width, button.Height / 2);
                    ControlPaint.DrawScrollButton(graphics, up, ScrollButton.Up, state);
                    ControlPaint.DrawScrollButton(graphics, new Rectangle(button.X, up.Bottom, button.Width, button.Height - up.Height), ScrollButton.Down, state);
                }
                else
                {
                    ControlPaint.DrawComboButton(graphics, button, state);
                }

                int left = 3;
                // The check box is a 13 px square, centred vertically (at y 4 for a height of 21).
                // It moves the text start from 3 to 19.
                if (picker.ShowCheckBox)
                {
                    ControlPaint.DrawCheckBox(graphics, new Rectangle(left, (picker.Height - 13) / 2, 13, 13), picker.Checked ? ButtonState.Checked : ButtonState.Normal);
                    left += 16;
                }

                // The text stops 1 px before the button. With button.Left at 102, it is 98 px
                // wide, or 82 px when the check box is shown.
                Rectangle textBounds = new Rectangle(left, 2, button.Left - left - 1, picker.Height - 4);
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                using (Brush brush = new SolidBrush(picker.Enabled ? picker.ForeColor : SystemColors.GrayText))
                {
                    format.Alignment = ToStringAlignment(RtlTranslateHorizontal(HorizontalAlignment.Left, picker.RightToLeft));
                    format.LineAlignment = StringAlignment.Center;
                    // The text is drawn on one line, centred vertically, and clipped to
                    // textBounds.
                    graphics.DrawString(picker.Text, picker.Font, brush, textBounds, format);
                }
            }
            finally
            {
                graphics.EndContainer(container);
            }
        }
    }
}
