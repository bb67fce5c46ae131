using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Prints a control that implements IPrintableControl through that interface.
    /// </summary>
    public class PrintMethodPrintableControl : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.AddSupportedType(typeof(IPrintableControl));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);

            IPrintableControl printable = (IPrintableControl)control;
            if (printable.VisibleOnPrintout)
            {
                printable.PrintBackground(graphics, bounds.Location);
                printable.Print(graphics, bounds.Location, (printFlags & PrintFlags.PrintChildren) > 0);
            }
        }
    }
}
