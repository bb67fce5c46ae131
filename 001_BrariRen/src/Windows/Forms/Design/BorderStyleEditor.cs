/*
 * Opens a modal property-grid editor for BorderStyle values. The dialog works on a clone of the
 * value, and on a clone of the owning RegionStyle when there is one. The edited clone is returned
 * only when the dialog ends with OK. With any other result, or with no provider or editor service,
 * the original value is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace BrariRen.Windows.Forms.Design
{
    public class BorderStyleEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService wfes = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
                // Instance is the object whose property is being edited; only a RegionStyle owner
                // is cloned, so the dialog never changes the real component.
                RegionStyle rs = context.Instance as RegionStyle;
                RegionStyle r = null;
                if (rs != null)
                {
                    r = rs.Clone() as RegionStyle;
                }
                BorderStyle bs = value as BorderStyle;
                BorderStyle bc = bs.Clone() as BorderStyle;
                if (r != null)
                {
                    // Gives the cloned region the cloned border, so both objects handed to the
                    // dialog refer to the same edited BorderStyle.
                    r.Border = bc;
                }
                if (wfes != null)
                {
                    BorderStyleEditorUI editorUI = new BorderStyleEditorUI(wfes);
                    editorUI.BorderStyle = bc;
                    if (r != null)
                    {
                        editorUI.RegionStyle = r;
                    }
                    DialogResult dr = editorUI.ShowDialog();
                    editorUI.Dispose();

                    if (dr == DialogResult.OK)
                    {
                        // Tells the designer the component changed, so the new value is marked for
                        // saving.
                        context.OnComponentChanged();
                        return bc;
                    }
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // indicate this editor uses a modal dialog UI
            return UITypeEditorEditStyle.Modal;
        }
    }
}
