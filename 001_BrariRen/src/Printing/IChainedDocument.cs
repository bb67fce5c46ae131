/*
 * Contract for a document that takes part in a chained print run driven by a PrintChainManager,
 * with begin, page, page-settings and end steps.
 */
using System.Drawing.Printing;
using BrariRen.Windows.Forms;
using System.Drawing;

namespace BrariRen.Printing
{
    public interface IChainedDocument
    {
        void ChainBeginPrint(PrintChainManager printChainManager, PrintEventArgs e);
        Rectangle ChainPrintPage(PrintPageEventArgs e, Rectangle r);
        void ChainEndPrint(PrintEventArgs e);
        void ChainQueryPageSettings(QueryPageSettingsEventArgs e);
    }
}
