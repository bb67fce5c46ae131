using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;

using BrariRen.Windows.Forms.Render;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// Provides data for the <see cref="TablePrintDocument.BeginRow"/> event.
	/// </summary>
	public class BeginRowEventArgs : EventArgs
	{
		private PrintDocument _sender	= null;
		private int _rowindex			= 0;
		private int _rowindexonpage		= 0;
		private RowStyle _rowstyle		= null;
		
		/// <summary>
		/// Constructs a new instance of <c>BeginRowEventArgs</c> based upon the given parameters.
		/// </summary>
		/// <param name="sender">The sending print document.</param>
		/// <param name="rowIndex">The row index (not including the header).</param>
		/// <param name="rowIndexOnPage">The row index on the page (not including the header).</param>
		/// <param name="rowStyle">The default style to use for this row.</param>
		public BeginRowEventArgs( PrintDocument sender, int rowIndex, int rowIndexOnPage, RowStyle rowStyle )
		{
			// Index values exclude the header row.
			_sender				= sender;
			_rowindex			= rowIndex;
			_rowindexonpage		= rowIndexOnPage;
			_rowstyle			= rowStyle;
		}
		        
		/// <summary>
		/// Gets the sending <c>PrintDocument</c> object.
		/// </summary>
		[Description( "The PrintDocument component that raised the BeginRow event.")]
		public PrintDocument Sender
		{
			get { return _sender; }
		}
		
		/// <summary>
		/// The current row index (since the start of the table, not <i>this</i> page).
		/// </summary>
		[Description( "The row index of the current row, starting from the beginning of the data collection." )]
		public int RowIndex
		{
			get { return _rowindex; }
		}
		
		/// <summary>
		/// The current row index (since the start of <i>this</i> page).
		/// </summary>
		[Description( "The row index of the current row, starting from the beginning of the page." )]
		public int RowIndexOnPage
		{
			get { return _rowindexonpage; }
		}
		
		/// <summary>
		/// Gets the default <c>RowStyle</c> object for this row.
		/// </summary>
		[Description( "The RowStyle to be used for the current row." )]
		public RowStyle RowStyle
		{
			// RowStyle is settable so that event handlers can swap in a different style for this
			// row.
			get { return _rowstyle; }
			set { _rowstyle = value; }
		}
	}
}
