using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace BrariRen.Windows.Forms
{
	public delegate void PostDrawEventHandler(object sender, PostDrawEventArgs e);

	/// <summary>
	/// Provides data for the PrintForm.PostDraw event.
	/// </summary>
	public class PostDrawEventArgs : DrawItemEventArgs
	{

		private PrintForm _printForm;
		private Control _control;

		/// <summary>
		/// Creates an instance of PostDrawEventArgs
		/// </summary>
		/// <param name="printForm"></param>
		/// <param name="control"></param>
		/// <param name="drawItemEventArgs"></param>
		public PostDrawEventArgs(
			PrintForm printForm,
			Control control,
			DrawItemEventArgs drawItemEventArgs) 
			: base(drawItemEventArgs.Graphics, drawItemEventArgs.Font, drawItemEventArgs.Bounds, drawItemEventArgs.Index, drawItemEventArgs.State, drawItemEventArgs.ForeColor, drawItemEventArgs.BackColor)
		{
			_printForm = printForm;
			_control = control;
		}

		/// <summary>
		/// Gets the PrintForm component drawing the control.
		/// </summary>
		[ Description( "Gets the PrintForm component drawing the control." ) ]
		public PrintForm PrintForm
		{
			get
			{
				return _printForm;
			}
		}

		/// <summary>
		/// Gets the control that is being drawn.
		/// </summary>
		[ Description( "Gets the control that is being drawn." ) ]
		public Control Control
		{
			get
			{
				return _control;
			}
		}
	}
}
