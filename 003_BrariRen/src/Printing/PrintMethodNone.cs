#region

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BrariRen.Printing
{
    /// <summary>
    /// PrintMethodNone is the default print adapter used to print controls that cannot be printed by other print adapters.
    /// </summary>
    public class PrintMethodNone : PrintMethodBase
    {
        /// <summary>
        /// Indicates if PrintForm should draw an error message on the printout when it encounters controls that are not supported.
        /// </summary>
        private bool showErrorMessageOnPrintout = true;

        /// <summary>
        /// Initializes a new instance of PrintMethodNone.
        /// </summary>
        /// <param name="showErrorMessageOnPrintout">Indicates if unsupported controls should draw an error message on the printout.</param>
        public PrintMethodNone(bool showErrorMessageOnPrintout)
        {
            // The value is stored per instance. PrintMethodManager changes it through
            // ShowErrorMessageOnPrintout on its shared instance.
            this.showErrorMessageOnPrintout = showErrorMessageOnPrintout;
        }

        protected override void InitializeKnownTypes()
        {
            // Claiming System.Object makes this adapter the last stop of the base-class walk, so
            // every class type resolves to some adapter.
            AddSupportedType(typeof (object));
        }

        /// <summary>
        /// Gets or sets if print method should if an error message for unsupported controls
        /// </summary>
        public bool ShowErrorMessageOnPrintout
        {
            get { return showErrorMessageOnPrintout; }
            set { showErrorMessageOnPrintout = value; }
        }

        /// <summary>
        /// Handles printing for unsupported controls
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="control"></param>
        /// <param name="bounds"></param>
        /// <param name="printFlags"></param>
        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            // Only draw the error message if the ShowErrorMessageOnPrintout property is enabled
            if (showErrorMessageOnPrintout)
            {
                // With the flag off, unsupported controls print as nothing at all, leaving their
                // area blank.
                string sError;
                string sTitle;
                sTitle = PrintResources.GetString("NoPrintMethodTitle");
                // The details name the control's full runtime type, so the printout shows which
                // type needs an adapter.
                sError = string.Format(PrintResources.GetString("NoPrintMethodDetails"), control.GetType().ToString());
                PrintMethodManager.DrawErrorMessage(graphics, control, sTitle, sError);
            }
        }
    }
}
