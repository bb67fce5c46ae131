/*
 * Prints a control that implements IPrintableControl by handing the page's Graphics to the control
 * itself. PrintControl draws nothing when the control reports it is not visible on the printout;
 * otherwise it draws the background first and then the content, both at the bounds' top left
 * corner.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Prints a control that implements IPrintableControl through that interface: the control
    /// is called back to draw itself on the page.
    /// </summary>
    public class PrintMethodPrintableControl : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.SupportsContainerPrintCallback;
            this.AddSupportedType(typeof(IPrintableControl));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);

            IPrintableControl printable = (IPrintableControl)control;
            if (printable.VisibleOnPrintout)
            {
                printable.PrintBackground(graphics, bounds.Location);
                // Of all the print flags, only PrintChildren reaches the control, reduced to a
                // bool.
                printable.Print(graphics, bounds.Location, (printFlags & PrintFlags.PrintChildren) > 0);
            }
        }
    }
}
