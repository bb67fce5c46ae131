/*
 * Defines the PreDraw event's handler signature and its arguments, which carry the same drawing
 * data as a DrawItemEventArgs plus the PrintForm and the control being drawn. The constructor
 * copies every value from an existing DrawItemEventArgs, so a handler draws with the same
 * Graphics, bounds and colours the printer set up. OwnerDrawn starts false and is the only member
 * of this class a handler can change.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms
{
    public delegate void PreDrawEventHandler(object sender, PreDrawEventArgs e);

    /// <summary>
    /// Provides data for the PrintForm.PreDraw event. A handler that draws the control itself
    /// sets OwnerDrawn, and PrintForm then leaves the control's own drawing out.
    /// </summary>
    public class PreDrawEventArgs : DrawItemEventArgs
    {
        private PrintForm _printForm;
        private Control _control;
        private bool _ownerDrawn;

        public PreDrawEventArgs(PrintForm printForm, Control control, DrawItemEventArgs drawItemEventArgs)
            : base(drawItemEventArgs.Graphics, drawItemEventArgs.Font, drawItemEventArgs.Bounds, drawItemEventArgs.Index, drawItemEventArgs.State, drawItemEventArgs.ForeColor, drawItemEventArgs.BackColor)
        {
            _printForm = printForm;
            _control = control;
        }

        [Description("Gets the PrintForm component drawing the control.")]
        public PrintForm PrintForm
        {
            get { return _printForm; }
        }

        [Description("Gets the control that is being drawn.")]
        public Control Control
        {
            get { return _control; }
        }

        [Description("Gets or sets whether the handler has drawn the control itself.")]
        public bool OwnerDrawn
        {
            get { return _ownerDrawn; }
            set { _ownerDrawn = value; }
        }
    }
}
