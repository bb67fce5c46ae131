using System;

namespace BrariRen.Printing
{
    /// <summary>
    /// How a control is to be printed. The PRF_ members are the WM_PRINT option bits; the others
    /// are requests of their own that the print methods translate.
    /// </summary>
    [Flags]
    public enum PrintFlags
    {
        PRF_CHECKVISIBLE = 0x1,
        PRF_NONCLIENT = 0x2,
        PRF_CLIENT = 0x4,
        PRF_ERASEBKGND = 0x8,
        PRF_CHILDREN = 0x10,
        PRF_OWNED = 0x20,
        PrintChildren = 0x40,
        PrintClientArea = 0x80,
        PrintParentBackground = 0x100,
        IgnoreVisibilityErrors = 0x200
    }
}
