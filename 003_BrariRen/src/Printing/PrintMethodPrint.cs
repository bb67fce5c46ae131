/*
 * Registers the control types that print through WM_PRINT into a bitmap, and prints one control.
 * PrintControl validates the control and adds PrintChildren when the type's options ask for it. It
 * then converts the flags and passes control, graphics and bounds to ObjectToBitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Prints any control by sending it WM_PRINT into a bitmap. Controls whose parts are child
    /// windows (the up-down controls, DataGridView, PropertyGrid) are printed with their children.
    /// </summary>
    public class PrintMethodPrint : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            // These options are both the mapper's default and the base that the three child-window
            // types extend with RequiresPrintChildren.
            PrintMethodOptions options = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresCreatedControl;
            this.SupportedOptionsMapper.DefaultSupportedOptions = options;

            // Control is registered with no options of its own.
            this.AddSupportedType(typeof(Control));
            this.AddSupportedType(typeof(UpDownBase), options | PrintMethodOptions.RequiresPrintChildren);
            this.AddSupportedType(typeof(DataGridView), options | PrintMethodOptions.RequiresPrintChildren);
            this.AddSupportedType(typeof(PropertyGrid), options | PrintMethodOptions.RequiresPrintChildren);
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);

            // Options are looked up by the control's runtime type. For the up-down controls,
            // DataGridView and PropertyGrid, PrintChildren is added even when the caller did not
            // ask for it.
            if ((GetSupportedOptionsForType(control.GetType()) & PrintMethodOptions.RequiresPrintChildren) > 0)
            {
                printFlags |= PrintFlags.PrintChildren;
            }
            // The adjusted flags are converted to the integer passed as the message parameter.
            // printFlags is a by-value parameter, so the change does not reach the caller.
            ObjectToBitmap(control, graphics, bounds, new IntPtr(ConvertPrintFlags(printFlags)));
        }
    }
}
