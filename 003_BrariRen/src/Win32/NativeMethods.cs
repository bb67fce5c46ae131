/*
 * Declares the Win32 structures and imports that the printing code uses for native drawing,
 * messaging and theme checks. RECT and DLLVERSIONINFO use sequential layout so their fields match
 * the native structures they are passed as.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BrariRen.Win32
{
    internal static class NativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            /// <summary>
            /// RECT stores edges, not a size: a Rectangle at (10, 20) sized 30x40 gives left 10,
            /// top 20, right 40, bottom 60.
            /// </summary>
            public static RECT FromRectangle(Rectangle rectangle)
            {
                RECT r;
                r.left = rectangle.Left;
                r.top = rectangle.Top;
                r.right = rectangle.Right;
                r.bottom = rectangle.Bottom;
                return r;
            }
        }

        /// <summary>
        /// cbSize must hold the structure's size before DllGetVersion is called; the function fills
        /// in the remaining fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DLLVERSIONINFO
        {
            public int cbSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformID;
        }
    }

    internal static class UnsafeNativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Draws an OLE object's given aspect into a device context within the supplied bounds.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int OleDraw([MarshalAs(UnmanagedType.IUnknown)] object pUnk, uint dwAspect, IntPtr hdcDraw, ref NativeMethods.RECT lprcBounds);

        [DllImport("comctl32.dll")]
        public static extern int DllGetVersion(ref NativeMethods.DLLVERSIONINFO pdvi);

        [DllImport("uxtheme.dll")]
        public static extern bool IsThemeActive();

        [DllImport("uxtheme.dll")]
        public static extern bool IsAppThemed();
    }

    internal static class WindowsMessages
    {
        /// <summary>
        /// WM_PRINT asks a window to draw itself into a device context passed in the message's
        /// wParam.
        /// </summary>
        public const int WM_PRINT = 0x0317;
    }
}
