/*
 * Prints a control by invoking Control's non-public PrintToMetaFile through reflection, on the
 * graphics' device context and with the converted flags. Its default options require client and
 * non-client areas to be printed together and a created control.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Prints a control through Control's own non-public PrintToMetaFile, where the runtime has
    /// it. It claims no types of its own: add the types it should print.
    /// </summary>
    public class PrintMethodPrintToMetaFile : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.RequiresPrintClientAndNonClientTogether
                | PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresCreatedControl;
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);

            MethodInfo printToMetaFile = null;
            // When PrintToMetafileAvailable is false, the lookup is skipped and the method stays
            // null. The same NotSupportedException follows as when reflection finds no such
            // method.
            if (PrintToMetafileAvailable)
            {
                printToMetaFile = typeof(Control).GetMethod("PrintToMetaFile", BindingFlags.Instance | BindingFlags.NonPublic);
            }
            if (printToMetaFile == null)
            {
                throw new NotSupportedException("This runtime's Control has no PrintToMetaFile.");
            }

            // The HDC must be released in the finally even when Invoke throws, because GDI+
            // drawing on this Graphics fails while it holds a DC.
            IntPtr hdc = graphics.GetHdc();
            try
            {
                // The HandleRef keeps graphics reachable for the call. Exceptions thrown inside
                // PrintToMetaFile arrive wrapped in a TargetInvocationException.
                printToMetaFile.Invoke(control, new object[] { new HandleRef(graphics, hdc), new IntPtr(ConvertPrintFlags(printFlags)) });
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }
    }
}
