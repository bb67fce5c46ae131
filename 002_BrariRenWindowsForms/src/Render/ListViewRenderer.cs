using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms.Render
{
	/// <summary>
	/// Draws the items of a ListView, with their subitems in the columns' display order, as a
	/// table. The ListView may be null, which gives an empty table.
	/// </summary>
	internal class ListViewRenderer : DataTableRenderer
	{
		public ListViewRenderer( System.Windows.Forms.ListView listView, TableStyle tableStyle, DataChangedHandler dataChanged )
			: base( null, tableStyle )
		{
			DataTable table;
			BuildDataTable( listView, true, out table );
			Data = table;
			DataChanged += dataChanged;
		}

		/// <summary>
		/// The column indices in the order they print: by DisplayIndex when reordered columns are
		/// honoured, else as added.
		/// </summary>
		public int[] GetColumnOrder( System.Windows.Forms.ListView listView, bool honorColumnReorder )
		{
			int[] order = new int[listView.Columns.Count];
			int[] displayIndices = new int[order.Length];
			for( int i = 0; i < order.Length; i++ )
			{
				order[i] = i;
				displayIndices[i] = honorColumnReorder ? listView.Columns[i].DisplayIndex : i;
			}
			Array.Sort( displayIndices, order );
			return order;
		}

		/// <summary>
		/// A table of the items' texts, a column for each ListView column.
		/// </summary>
		public void BuildDataTable( System.Windows.Forms.ListView listView, bool honorColumnReorder, out DataTable dataTable )
		{
			dataTable = new DataTable();
			if( listView == null )
				return;

			int[] order = GetColumnOrder( listView, honorColumnReorder );
			foreach( int index in order )
			{
				string name = listView.Columns[index].Text;
				dataTable.Columns.Add( dataTable.Columns.Contains( name ) ? null : name, typeof( string ) );
			}
			foreach( ListViewItem item in listView.Items )
			{
				object[] values = new object[order.Length];
				for( int i = 0; i < order.Length; i++ )
					values[i] = order[i] < item.SubItems.Count ? item.SubItems[order[i]].Text : "";
				dataTable.Rows.Add( values );
			}
		}

		/// <summary>
		/// Fills the table style from the ListView: its columns (text, width, alignment), a header
		/// row in the control colours (hidden when the ListView shows no header), and data rows in
		/// the ListView's font and colours, with grid lines as cell borders.
		/// </summary>
		public void ConfigureTable( System.Windows.Forms.ListView listView, TableStyle tableStyle )
		{
			tableStyle.AutoDetectHeadings = false;
			tableStyle.Columns.Clear();
			foreach( int index in GetColumnOrder( listView, true ) )
			{
				System.Windows.Forms.ColumnHeader column = listView.Columns[index];
				tableStyle.Columns.Add( new ColumnHeader( column.Text, column.Width, column.TextAlign ) );
			}

			BorderStyle gridLines = listView.GridLines
				? BorderStyle.BorderVisible( Color.LightGray, 1, System.Drawing.Drawing2D.DashStyle.Solid, CornerType.Normal )
				: BorderStyle.BorderNone();

			RowStyle header = new RowStyle( new CellStyle( listView.Font, SystemColors.Control, SystemColors.ControlText,
				BorderStyle.BorderVisible( SystemColors.ControlDark, 1, System.Drawing.Drawing2D.DashStyle.Solid, CornerType.Normal ) ) );
			header.Hidden = listView.HeaderStyle == ColumnHeaderStyle.None;
			RowStyle rows = new RowStyle( new CellStyle( listView.Font, listView.BackColor, listView.ForeColor, gridLines ) );

			tableStyle.RowStyles.Clear();
			tableStyle.RowStyles.Add( header );
			tableStyle.RowStyles.Add( rows );
		}
	}
}
