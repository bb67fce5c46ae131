/*
 * Builds the trial reminder dialog: message text with a {0} placeholder and a background image
 * loaded from this type's resources.
 */
namespace BrariRen.Licensing
{
    /// <summary>
    /// The trial/error reminder dialog.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PrintAdapterTrialDialog : TrialDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintAdapterTrialDialog"/> class.
        /// </summary>
        public PrintAdapterTrialDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Layout is suspended while the text and image change, then resumed without forcing an
        /// immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrintAdapterTrialDialog));
            this.SuspendLayout();
            this.labelMessage.Text = "This is a 30 day trial version of PrintAdapters .NET\r\n\r\n" +
                                     "{0}\r\n\r\n" +
                                     "By using this trial version you agree to be bound by the terms and conditions in the license accompanying this software.";
            this.BackgroundImage = (System.Drawing.Image)(resources.GetObject("$this.BackgroundImage"));
            this.ResumeLayout(false);
        }
    }
}
