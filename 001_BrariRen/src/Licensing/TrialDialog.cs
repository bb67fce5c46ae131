/*
 * Shows a fixed-size dialog that stays on top, centred on the screen. It displays a message set by
 * the caller, a bold notice that can be switched on, the assembly version and a clickable link.
 * Message and TrialExpired read and write label state directly, so callers can set them before or
 * after showing the form. The constructor loads the icon from an embedded manifest resource once
 * the designer controls exist. The OK button, which is also the accept button, closes the dialog
 * with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrariRen.Licensing
{
	/// <summary>
	/// Dialog shown while the product runs as a trial version.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TrialDialog : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label labelMessage;
		protected System.Windows.Forms.LinkLabel linkLabel1;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Button btnOK;
		protected System.Windows.Forms.Label labelTrialExpired;
		private System.ComponentModel.Container components = null;


		public string Message
		{
			get
			{
				return labelMessage.Text;
			}
			set
			{
				labelMessage.Text = value;
			}
		}

		/// <summary>
		/// Maps to the label's visibility, and the label starts hidden in InitializeComponent, so
		/// the notice appears only after a caller sets true.
		/// </summary>
		public bool TrialExpired
		{
 			get
			{
				return labelTrialExpired.Visible;
			}
			set
			{
				labelTrialExpired.Visible = value;
			}

		}

		
		public TrialDialog()
		{
			// This call is required by the Windows Forms designer.
			InitializeComponent();
			this.Icon = new Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("BrariRen.dorvenex.ico"));
		}

		#region Protected Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}

        protected override void OnLoad(EventArgs e)
        {
            label1.Text += GetProductVersion();
            base.OnLoad(e);
        }

		#endregion Protected Methods

		#region Private Methods

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelTrialExpired = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Location = new System.Drawing.Point(352, 264);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // labelMessage
            // 
            this.labelMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelMessage.ForeColor = System.Drawing.Color.White;
            this.labelMessage.Location = new System.Drawing.Point(238, 100);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(206, 128);
            this.labelMessage.TabIndex = 0;
            // 
            // linkLabel1
            // 
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.LinkColor = System.Drawing.Color.LightSkyBlue;
            this.linkLabel1.Location = new System.Drawing.Point(239, 237);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(192, 23);
            this.linkLabel1.TabIndex = 2;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "www.productsite.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(357, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 24);
            this.label1.TabIndex = 3;
            this.label1.Text = "v";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTrialExpired
            // 
            this.labelTrialExpired.BackColor = System.Drawing.Color.Transparent;
            this.labelTrialExpired.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTrialExpired.ForeColor = System.Drawing.Color.White;
            this.labelTrialExpired.Location = new System.Drawing.Point(236, 70);
            this.labelTrialExpired.Name = "labelTrialExpired";
            this.labelTrialExpired.Size = new System.Drawing.Size(201, 23);
            this.labelTrialExpired.TabIndex = 4;
            this.labelTrialExpired.Text = "Trial Expired";
            this.labelTrialExpired.Visible = false;
            // 
            // TrialDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(450, 300);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelTrialExpired,
            this.label1,
            this.linkLabel1,
            this.btnOK,
            this.labelMessage});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrialDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TrialDialog";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Hands the link label's own text to the shell to open; any exception from the
                // launch is caught and ignored, so the click then has no visible effect.
                System.Diagnostics.Process.Start(linkLabel1.Text);
            }
            catch
            {
            }
        }

        private string GetProductVersion()
        {
            System.Reflection.AssemblyName assemblyName = this.GetType().Assembly.GetName();
            string version = assemblyName.Version.ToString();
            return version;
        }
        #endregion Private Methods

    }
}
