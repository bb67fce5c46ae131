using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Draws notices on the printout in place of a control that could not be printed.
    /// </summary>
    internal static class PrintErrorPainter
    {
        /// <summary>
        /// Draws the notice of a print method that has no drawing of its own.
        /// </summary>
        public static void NotImplementedExceptionFactory(Graphics graphics, Control control, string title, string message)
        {
            PrintMethodManager.DrawErrorMessage(graphics, control, title, message);
        }
    }
}
