using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    public delegate void SupportedTypeAddedHandler(object sender, SupportedTypeEventArgs e);

    public delegate void SupportedTypeRemovedHandler(object sender, SupportedTypeEventArgs e);

    /// <summary>
    /// A way of printing controls of the types it supports. PrintForm picks an adapter for each
    /// control it prints by the control's type.
    /// </summary>
    public interface IPrintMethodAdapter
    {
        event SupportedTypeAddedHandler SupportedTypeAdded;

        event SupportedTypeRemovedHandler SupportedTypeRemoved;

        void AddSupportedType(Type type);

        void AddSupportedType(Type type, PrintMethodOptions printMethodOptions);

        bool IsSupportedType(Type type);

        PrintMethodOptions GetSupportedOptionsForType(Type type);

        void SetSupportedOptionsForType(Type type, PrintMethodOptions printMethodOptions);

        void RemoveSupportedType(Type type);

        void Print(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags);

        void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags);

        Type[] SupportedTypes { get; }
    }
}
