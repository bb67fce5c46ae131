/*
 * Contract for a control that can draw itself and its background onto a given Graphics.
 */
using System.Drawing;

namespace BrariRen.Printing
{
    public interface IPrintableControl
    {
        void PrintBackground(Graphics graphics, Point location);
        void Print(Graphics graphics, Point location, bool printChildren);
        bool VisibleOnPrintout { get; set; }
    }
}
