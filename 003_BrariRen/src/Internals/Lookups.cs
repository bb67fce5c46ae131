using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Internals
{
    /// <summary>
    /// Tells the printing engine whether a control is printed.
    /// </summary>
    internal delegate bool VisibleWhilePrintingLookup(Control control);

    /// <summary>
    /// Tells the printing engine the colour a control's background prints in; Color.Empty for its
    /// own.
    /// </summary>
    internal delegate Color BackColorWhilePrintingLookup(Control control);
}
