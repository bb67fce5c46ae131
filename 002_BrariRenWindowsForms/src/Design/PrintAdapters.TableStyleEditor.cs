using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Provides a UI interface to setup a <see cref="TableStyle"/> object.
    /// </summary>
    public class TableStyleEditor : UITypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by <see cref="UITypeEditor.GetEditStyle(ITypeDescriptorContext)"/>.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
        /// <param name="value">The <see cref="Object"/> to edit.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The dialog edits a clone, so a cancel leaves the original value untouched. This
            // throws if value is null or not a TableStyle.
            TableStyle returning = (TableStyle)((TableStyle)value).Clone();

            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    TableStyleEditorUI ui = new TableStyleEditorUI(service);
                    ui.TableStyle = returning;
                    // ShowDialog is called on the form itself; the editor service is only handed
                    // to the UI.
                    DialogResult result = ui.ShowDialog();
                    ui.Dispose();
                    if (result == DialogResult.OK)
                    {
                        // Tells the designer the component changed so the edit is saved; context
                        // must be non-null here.
                        context.OnComponentChanged();
                        // On OK the clone replaces the old value, which gives the property a new
                        // instance.
                        return returning;
                    }
                }
            }

            // With no provider, no service, or a non-OK result, the original object comes back
            // unchanged.
            return value;
        }

        /// <summary>
        /// Gets the editor style used by the <see cref="UITypeEditor.EditValue(ITypeDescriptorContext,IServiceProvider,Object)"/> method.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="UITypeEditorEditStyle"/> value that indicates the style of editor used by <see cref="UITypeEditor.EditValue(ITypeDescriptorContext,IServiceProvider,Object)"/>; this editor always returns <see cref="UITypeEditorEditStyle.Modal"/>.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal shows an ellipsis button in the grid that opens the dialog.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="UITypeEditor.PaintValue(Object,System.Drawing.Graphics,System.Drawing.Rectangle)"/> method is supported.
        /// </summary>
        /// <param name="context">..</param>
        /// <returns>..</returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // False, so the grid never calls PaintValue for this type.
            return false;
        }

        /// <summary>
        /// Paints a representative value of the specified object to the specified canvas.
        /// </summary>
        /// <param name="e">..</param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            base.PaintValue(e);
        }
    }
}
