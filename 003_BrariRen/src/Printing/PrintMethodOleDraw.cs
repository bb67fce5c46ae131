/*
 * Prints ActiveX controls hosted in AxHost by passing the underlying control object to OleDraw,
 * which draws it into the Graphics' device context. InitializeKnownTypes declares the supported
 * options and registers AxHost. PrintControl validates the control, acquires an HDC, hands OleDraw
 * the control's OCX object and the bounds, and then releases the HDC.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BrariRen.Win32;

namespace BrariRen.Printing
{
    public class PrintMethodOleDraw : PrintMethodBase
    {
        public PrintMethodOleDraw() { }

        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.RequiresPrintClientAndNonClientTogether
                | PrintMethodOptions.RequiresPrintChildren
                | PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle;

            this.AddSupportedType(typeof(AxHost));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);

            // OleDraw takes a native RECT, so the bounds are converted before the device context
            // is acquired.
            NativeMethods.RECT r = NativeMethods.RECT.FromRectangle(bounds);
            IntPtr hDC = IntPtr.Zero;

            try
            {
                hDC = graphics.GetHdc();
                if (hDC != IntPtr.Zero)
                {
                    UnsafeNativeMethods.OleDraw(GetOcx(control), 1u, hDC, ref r);
                }
                else
                {
                    // A zero handle counts as failure, and the finally block then skips ReleaseHdc
                    // because nothing was acquired.
                    throw new NullReferenceException("Failed to GetHdc from Graphics");
                }
            }
            finally
            {
                // Every successful GetHdc needs a matching ReleaseHdc, even when OleDraw throws;
                // otherwise the Graphics cannot be used again.
                if (hDC != IntPtr.Zero)
                {
                    graphics.ReleaseHdc(hDC);
                }
            }
        }

        /// <summary>
        /// Returns null for any control that is not an AxHost; subclasses can override it to supply
        /// the object themselves.
        /// </summary>
        protected virtual object GetOcx(Control control)
        {
            object ocx = null;
            
            AxHost axHost = control as AxHost;
            if (axHost != null)
            {
                ocx = axHost.GetOcx();
            }

            return ocx;
        }
    }
}
