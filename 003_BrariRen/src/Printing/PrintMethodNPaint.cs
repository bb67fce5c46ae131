/*
 * Prints a control by validating it and then running the control's own paint logic into the
 * supplied Graphics within the given bounds, after declaring which print options this approach
 * supports.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

namespace BrariRen.Printing
{
    public class PrintMethodNPaint : PrintMethodBase
    {
        public PrintMethodNPaint() { }

        protected override void InitializeKnownTypes()
        {
            // Client and non-client areas must be printed together, and both visual-style and
            // non-visual-style rendering are allowed.
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.RequiresPrintClientAndNonClientTogether
                | PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle;
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);

            try
            {
                InvokePaintControl(control, graphics, bounds);
            }
            finally { }
        }
    }
}
