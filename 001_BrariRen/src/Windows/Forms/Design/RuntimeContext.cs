namespace BrariRen.Windows.Forms.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Lets a UITypeEditor run outside a designer: it is the type descriptor context and the editor
	/// service. Drop-downs open under the anchor control and dialogs are owned by the owner; both
	/// may be null.
	/// </summary>
	public class RuntimeContext : ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private Control owner;
		private Control dropDownAnchor;
		private Form dropDownForm;

		public RuntimeContext(Control owner, Control dropDownAnchor)
		{
			this.owner = owner;
			this.dropDownAnchor = dropDownAnchor;
		}

		#region ITypeDescriptorContext Members

		public IContainer Container
		{
			get { return null; }
		}

		public object Instance
		{
			get { return this.owner; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return null; }
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		public void OnComponentChanged()
		{
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return null;
		}

		#endregion

		#region IWindowsFormsEditorService Members

		/// <summary>
		/// Shows the control in a borderless window under the anchor and returns once
		/// CloseDropDown is called, Escape is pressed or the window loses focus.
		/// </summary>
		public void DropDownControl(Control control)
		{
			this.dropDownForm = new Form();
			this.dropDownForm.FormBorderStyle = FormBorderStyle.None;
			this.dropDownForm.ShowInTaskbar = false;
			this.dropDownForm.StartPosition = FormStartPosition.Manual;
			this.dropDownForm.ClientSize = control.Size;
			if (this.dropDownAnchor != null)
				this.dropDownForm.Location = this.dropDownAnchor.PointToScreen(new Point(0, this.dropDownAnchor.Height));
			// As in a designer, Escape or a click outside it (losing focus) closes it too.
			this.dropDownForm.KeyPreview = true;
			this.dropDownForm.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) this.CloseDropDown(); };
			this.dropDownForm.Deactivate += delegate(object sender, EventArgs e) { this.CloseDropDown(); };
			control.Dock = DockStyle.Fill;
			this.dropDownForm.Controls.Add(control);
			// Shown modeless and given the focus, so that a click on the owner takes it away.
			this.dropDownForm.Show(this.owner);
			this.dropDownForm.Activate();
			while (this.dropDownForm.Visible)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			this.dropDownForm.Controls.Remove(control);
			this.dropDownForm.Dispose();
			this.dropDownForm = null;
		}

		public void CloseDropDown()
		{
			if (this.dropDownForm != null)
				this.dropDownForm.Hide();
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return dialog.ShowDialog(this.owner);
		}

		#endregion
	}
}
