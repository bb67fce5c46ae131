using System;

namespace BrariRen.Printing
{
    /// <summary>
    /// What a print method can do for a type, and what it needs of the control.
    /// </summary>
    [Flags]
    public enum PrintMethodOptions
    {
        RequiresPrintClientAndNonClientTogether = 0x1,
        CanPrintVisualStyle = 0x2,
        CanPrintNonVisualStyle = 0x4,
        RequiresPrintChildren = 0x8,
        RequiresCreatedControl = 0x10,
        RequiresVisibleControl = 0x20,
        SupportsContainerPrintCallback = 0x40,
        SupportsUserPrint = 0x80
    }
}
