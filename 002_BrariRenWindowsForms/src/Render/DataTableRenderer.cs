using System;
using System.Data;
using System.Drawing;
using System.Globalization;

namespace BrariRen.Windows.Forms.Render
{
	/// <summary>
	/// Lays out a DataTable or DataView with a TableStyle, a page at a time. Each page opens with
	/// the header row (the first row style); the data rows take the other row styles in turn, or
	/// the first one when it is the only one. Draw continues from the row where the last call
	/// stopped, until Reset.
	/// </summary>
	internal class DataTableRenderer
	{
		#region Member Variables

		public delegate void DataChangedHandler();

		/// <summary>
		/// Raised before each data row is drawn, with CurrentRow, StartRow and CurrentRowStyle set;
		/// the row is drawn with whatever CurrentRowStyle holds afterwards.
		/// </summary>
		public event DataChangedHandler DataChanged;

		private object _data;
		private TableStyle _tablestyle;
		private RowStyle _defaultRowStyle = new RowStyle();
		private RowStyle _currentRowStyle;
		private int _currentRow;
		private int _startRow;
		private int _usedHeight;
		private Rectangle _bounds;

		#endregion

		public DataTableRenderer( object data, TableStyle tableStyle )
		{
			_data = data;
			_tablestyle = tableStyle;
		}

		#region Properties

		/// <summary>
		/// The DataTable or DataView being drawn.
		/// </summary>
		protected object Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public TableStyle TableStyle
		{
			get { return _tablestyle; }
			set { _tablestyle = value; }
		}

		/// <summary>
		/// The index in the data of the row being drawn (the next one between pages).
		/// </summary>
		public int CurrentRow
		{
			get { return _currentRow; }
		}

		/// <summary>
		/// The index on this page of the row being drawn.
		/// </summary>
		public int StartRow
		{
			get { return _startRow; }
		}

		public RowStyle CurrentRowStyle
		{
			get { return _currentRowStyle; }
			set { _currentRowStyle = value; }
		}

		/// <summary>
		/// The height of the table drawn so far on this page: the vertical offset inside Bounds.
		/// </summary>
		public int UsedHeight
		{
			get { return _usedHeight; }
			set { _usedHeight = value; }
		}

		/// <summary>
		/// The rectangle the table takes on this page.
		/// </summary>
		public Rectangle Bounds
		{
			get { return _bounds; }
		}

		public bool SnapBordersToData
		{
			get { return _tablestyle.SnapBordersToData; }
		}

		public int ColumnCount
		{
			get
			{
				DataTable table = Table;
				return table == null ? 0 : table.Columns.Count;
			}
		}

		private DataTable Table
		{
			get
			{
				DataView view = _data as DataView;
				return view != null ? view.Table : _data as DataTable;
			}
		}

		private int RowCount
		{
			get
			{
				DataView view = _data as DataView;
				if( view != null )
					return view.Count;
				DataTable table = _data as DataTable;
				return table == null ? 0 : table.Rows.Count;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The header row's style: the table style's first row style, or a default one.
		/// </summary>
		public RowStyle FirstRowStyle()
		{
			if( _tablestyle.RowStyles.Count > 0 )
				return _tablestyle.RowStyles[0];
			return _defaultRowStyle;
		}

		private RowStyle DataRowStyle( int row )
		{
			int count = _tablestyle.RowStyles.Count;
			if( count > 1 )
				return _tablestyle.RowStyles[1 + row % (count - 1)];
			return FirstRowStyle();
		}

		private string CellText( int row, int column )
		{
			DataView view = _data as DataView;
			object value = view != null ? view[row][column] : Table.Rows[row][column];
			return Convert.ToString( value, CultureInfo.CurrentCulture );
		}

		private DataTableRenderUI CreateCells( Graphics g )
		{
			DataTableRenderUI cells = new DataTableRenderUI( _data, _tablestyle, this );
			cells.Canvas = g;
			return cells;
		}

		private int RowHeight( DataTableRenderUI cells, RowStyle rowStyle )
		{
			int height = 0;
			for( int col = 0; col < ColumnCount; col++ )
				height = Math.Max( height, cells.DrawCell( true, rowStyle, col, null ).Height );
			return height;
		}

		/// <summary>
		/// Starts the next Draw from the first row.
		/// </summary>
		public void Reset()
		{
			_currentRow = 0;
		}

		/// <summary>
		/// The size of the whole table with its header and borders, ignoring pagination.
		/// </summary>
		public Size Measure( Graphics g )
		{
			DataTableRenderUI cells = CreateCells( g );
			BorderStyle border = _tablestyle.BorderStyle;
			int width = (int)border.LeftLine.GetOffset() + (int)border.RightLine.GetOffset();
			for( int col = 0; col < ColumnCount; col++ )
				width += cells.DrawCell( true, FirstRowStyle(), col, null ).Width;

			int height = (int)border.TopLine.GetOffset() + (int)border.BottomLine.GetOffset();
			if( !FirstRowStyle().Hidden )
				height += RowHeight( cells, FirstRowStyle() );
			for( int row = 0; row < RowCount; row++ )
			{
				RowStyle rowStyle = DataRowStyle( row );
				if( !rowStyle.Hidden )
					height += RowHeight( cells, rowStyle );
			}
			return new Size( width, height );
		}

		/// <summary>
		/// Draws the header and as many of the remaining rows as fit into margins. When the table
		/// ends here, the rectangle used ends below its last row.
		/// </summary>
		public void Draw( Graphics g, Rectangle page, Rectangle margins, out Rectangle rectangleUsed, out bool hasMorePages )
		{
			_bounds = margins;
			_usedHeight = 0;
			int bottomBorder = (int)_tablestyle.BorderStyle.BottomLine.GetOffset();

			DataTableRenderUI cells = CreateCells( g );
			cells.BeginTable();
			// The header opens the page.
			cells.BeginRow( _currentRow, 0 );

			int rowOnPage = 0;
			for( ; _currentRow < RowCount; _currentRow++ )
			{
				if( rowOnPage > 0 )
					cells.BeginRow( _currentRow, rowOnPage );

				_startRow = rowOnPage;
				_currentRowStyle = DataRowStyle( _currentRow );
				if( DataChanged != null )
					DataChanged();

				RowStyle rowStyle = _currentRowStyle;
				if( rowStyle.Hidden )
					continue;

				int height = RowHeight( cells, rowStyle );
				if( _usedHeight + height + bottomBorder > _bounds.Height )
					break;

				for( int col = 0; col < ColumnCount; col++ )
					cells.DrawCell( false, rowStyle, col, CellText( _currentRow, col ) );
				_usedHeight += height;
				cells.EndRow( _currentRow, rowOnPage );
				rowOnPage++;
			}

			hasMorePages = _currentRow < RowCount;
			if( !hasMorePages )
				_bounds.Height = Math.Min( _bounds.Height, _usedHeight + bottomBorder );
			// When neither the header nor a row fitted, nothing is drawn on this page.
			if( rowOnPage > 0 || !hasMorePages || (!FirstRowStyle().Hidden && _usedHeight < _bounds.Height) )
				cells.EndTable();
			rectangleUsed = _bounds;
		}

		#endregion
	}
}
