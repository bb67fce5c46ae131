using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BrariRen.Shared;

namespace BrariRen.Windows.Forms.Render
{
	/// <summary>
	/// Renders the contents of a DataTable or DataView as a table, using the members provided by
	/// <c>TableRenderUI</c>.
	/// </summary>
	internal class DataTableRenderUI : TableRenderUI
	{
		#region Member Variables
		
		private object _data					= null;
		private Graphics _graphics				= null;
		private DataTableRenderer _renderdata	= null;
		private ArrayList _columnNames			= null;

		private Brush _foreBrush				= null;
		private Brush _backBrush				= null;
		private CellStyle _currentCS			= null;

		#endregion
		
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of <c>DataTableRenderUI</c> with the specified data and parameters.
		/// </summary>
		/// <param name="data">The data source, which must be a DataTable or DataView.</param>
		/// <param name="tableStyle">The table style to use when rendering.</param>
		/// <param name="renderdata">The context-specific rendering information.</param>
		public DataTableRenderUI( object data, TableStyle tableStyle, DataTableRenderer renderdata ) : base( tableStyle )
		{
			_data = data;
			_renderdata = renderdata;
		}
		
		#endregion
		
		#region Methods

		/// <summary>
		/// Begin rendering a new row.
		/// </summary>
		/// <param name="currentrowtotal">The current row index (since the start of the data collection).</param>
		/// <param name="currentrowonpage">The current row index (since the start of the current page).</param>
		public override void BeginRow( int currentrowtotal, int currentrowonpage )
		{
			// Header cells are drawn only for the first row of each page, so every page repeats
			// the header; later rows add nothing here.
			if( currentrowonpage == 0 )
			{
				// ''+ offset the header with the top line border style
				_renderdata.UsedHeight += (int)_renderdata.TableStyle.BorderStyle.TopLine.GetOffset();
				
				// ''+ determine the row height
				int nRowHeight = 0;
				// A hidden header row is skipped entirely and its height is never added, so data
				// rows start right under the top border.
				RowStyle headerRow = _renderdata.FirstRowStyle();
				if( !headerRow.Hidden )
				{
					int numDataColumns = _renderdata.ColumnCount;
					
					// ## determine the maximum height of all cells in the current row
					for( int col = 0; col < numDataColumns; col++ )
					{
						SizeF size = getCellRectSize( headerRow, col );
						
						// Heights are truncated to int before comparing, so a 15.7px cell counts
						// as 15.
						if( (int)size.Height > nRowHeight )
							nRowHeight = (int)size.Height;
					}

					// check to see if the cell will fit on the page (not using the heights of the footer / others)
					if( _renderdata.UsedHeight + nRowHeight < _renderdata.Bounds.Height )
					{
						// ## begin rendering the row
						#region Main Loop
						for( int col = 0; col < numDataColumns; col++ )
						{
							string cellContents	= "";
							
							// With AutoDetectHeadings, BeginTable must have filled _columnNames
							// first, or this index fails; its length follows the data source, not
							// ColumnCount.
							if( _tablestyle.AutoDetectHeadings )
							{
								cellContents = _columnNames[col].ToString();
							}
							else
							{
								
								// Columns beyond the style's headers get the default header text
								// with the index appended, e.g. "column3".
								ColumnHeader ch = getColumnHeaderInfo( col );
								cellContents	= ch.Text;
							}
							
							DrawCell( false, headerRow, col, cellContents );
						}
						#endregion
					} // end if
					
					// Advances the vertical position past the header so the first data row draws
					// beneath it.
					_renderdata.UsedHeight += nRowHeight;
				}
			}
		}
		
		/// <summary>
		/// Gets the correct data column collection, based upon what type object given when this object was created.
		/// </summary>
		/// <returns>Returns the DataColumnCollection.</returns>
		private DataColumnCollection getDataColumnCollection()
		{
			if( _data != null )
			{
				DataTable dataTable = _data as DataTable;
				if( dataTable != null )
				{
					return dataTable.Columns;
				}
				
				DataView dataView = _data as DataView;
				if( dataView != null )
				{
					// A DataView reports all columns of its underlying table.
					return dataView.Table.Columns;
				}
			}
			
			// Null when the data is neither a DataTable nor a DataView.
			return null;
		}

		/// <summary>
		/// Do any manual initializations and pre-rendering processing.
		/// </summary>
		public override void BeginTable()
		{
			// Column names are collected only in auto-detect mode; otherwise header text comes
			// from the table style's column headers.
			if( _tablestyle.AutoDetectHeadings )
			{
				// get the column names from the .ColumnName property (if possible)
				_columnNames = new ArrayList( _renderdata.ColumnCount );
				DataColumnCollection dataColumns = getDataColumnCollection();
				// This loop throws if the data source is neither a DataTable nor a DataView,
				// because the collection is then null.
				foreach( DataColumn dc in dataColumns )
				{
					_columnNames.Add( dc.ColumnName );
				}
			}
		}

		/// <summary>
		/// Renders the specified cell.
		/// </summary>
		/// <param name="measureonly">True if we're merely measuring.</param>
		/// <param name="rowstyle">The RowStyle structure corresponding to the current cell's row.</param>
		/// <param name="index">The current cell's index (or column number).</param>
		/// <param name="content">The content to stuff into the current cell.</param>
		/// <returns>Returns a Size structure corresponding to the outlying dimensions of the cell.</returns>
		public override Size DrawCell( bool measureonly, RowStyle rowstyle, int index, object content )
		{
			PointF	point	= GetCellOrigin( rowstyle, index );
			SizeF	size	= getCellRectSize( rowstyle, index );

			// Measuring returns the same size that drawing would, so the layout stays consistent
			// with what is painted.
			if( measureonly )
			{
				return new Size( (int)size.Width, (int)size.Height );
			}
			else
			{
				// The alignment is written onto the style returned here, so the column header's
				// alignment overrides the row style's alignment for this cell.
				CellStyle cs = rowstyle.GetCellStyle( index, _renderdata.ColumnCount );
				
				// apply the TextAlignment from the ColumnHeader
				ColumnHeader ch = getColumnHeaderInfo( index );
				cs.TextAlignment = ch.TextAlignment;

				// render the cell
				string cellContents = content as string;
				return drawCell( point, size, cs, cellContents );
			}
		}

		/// <summary>
		/// Finish rendering the current row.
		/// </summary>
		/// <param name="currentrowtotal">The current row index (since the start of the data collection).</param>
		/// <param name="currentrowonpage">The current row index (since the start of the current page).</param>
		public override void EndRow( int currentrowtotal, int currentrowonpage )
		{
		}

		/// <summary>
		/// Do any post-rendering complete-table functionality.
		/// </summary>
		public override void EndTable()
		{
			// render the bounding box
			if( _renderdata.SnapBordersToData )
			{
				// The overall width is the left and right border offsets plus the sum of all
				// column widths.
				int totalWidth = (int)_renderdata.TableStyle.BorderStyle.LeftLine.GetOffset();
				totalWidth += (int)_renderdata.TableStyle.BorderStyle.RightLine.GetOffset();
				
				// get the total width of all columns
				int numCols = _renderdata.ColumnCount;
				for( int i=0; i<numCols; i++ )
				{
					ColumnHeader ch = getColumnHeaderInfo( i );
					totalWidth += ch.Width;
				}
				
				int totalHeight = (int)_renderdata.TableStyle.BorderStyle.BottomLine.GetOffset();
				// UsedHeight already holds the height drawn, so adding the bottom border gives the
				// box height.
				totalHeight += _renderdata.UsedHeight;
				
				// make sure we don't go over
				if( totalWidth > _renderdata.Bounds.Width ) totalWidth = _renderdata.Bounds.Width;
				// Both sizes are clamped to Bounds so the box never runs past the printable area.
				if( totalHeight > _renderdata.Bounds.Height ) totalHeight = _renderdata.Bounds.Height;

				Rectangle rect = new Rectangle( _renderdata.Bounds.Location, new Size( totalWidth, totalHeight ) );
				
				using( RegionPainter painter = new RegionPainter() )
				{
					// _graphics must be set through Canvas before EndTable, because every drawing
					// call here uses it.
					painter.DrawBorder( _graphics, true, rect, _tablestyle.BorderStyle );
				}
			}
			else
			{
				using( RegionPainter painter = new RegionPainter() )
				{
					painter.DrawBorder( _graphics, true, _renderdata.Bounds, _tablestyle.BorderStyle );
				}
			}

			// The cached brushes are released with the table; the next page makes new ones.
			if( _foreBrush != null )
				_foreBrush.Dispose();
			if( _backBrush != null )
				_backBrush.Dispose();
			_foreBrush = _backBrush = null;
			_currentCS = null;
		}
		
		/// <summary>
		/// The brushes are cached per CellStyle reference; two different instances with equal
		/// colours still create new brushes.
		/// </summary>
		private void getBrushes( CellStyle cs, out Brush foreBrush, out Brush backBrush )
		{
			// only create the brushes if we've changed the CellStyle (since we don't dispose it)
			if( cs != _currentCS )
			{
				// dispose the old brushes
				if( _foreBrush != null )
					_foreBrush.Dispose();
				
				// Both brushes are replaced together, so the fore and back brushes always belong
				// to the same style.
				_currentCS = cs;
				_foreBrush = new SolidBrush( cs.ForeColor );
			
				if( _backBrush != null )
					_backBrush.Dispose();
				
				_currentCS = cs;
				_backBrush = new SolidBrush( cs.BackColor );
			}
			
			foreBrush = _foreBrush;
			backBrush = _backBrush;
		}

		private void drawRoundedRectangle( Graphics g, Pen pen, Rectangle rect, Size arcSize )
		{
			int widthOffset = arcSize.Width / 2;
			int heightOffset = arcSize.Height / 2;
			// Each straight edge runs one pixel past where its arc begins so the joins leave no
			// gap.
			int gap = 1;

            g.DrawLine(pen, rect.Left + widthOffset - gap, rect.Top, rect.Right - widthOffset + gap, rect.Top); // top
			// Arc angles are measured clockwise from the x-axis: 270 starts at the top, 360 at the
			// right, 90 at the bottom, 180 at the left.
			g.DrawArc( pen, rect.Right - arcSize.Width, rect.Top, arcSize.Width, arcSize.Height, 270, 90 );	// topright
			g.DrawLine(pen, rect.Right, rect.Top + heightOffset - gap, rect.Right, rect.Bottom - heightOffset + gap); // right
			g.DrawArc( pen, rect.Right - arcSize.Width, rect.Bottom - arcSize.Height, arcSize.Width, arcSize.Height, 360, 90 );	// bottomright
			g.DrawLine(pen, rect.Right - widthOffset + gap, rect.Bottom, rect.Left + widthOffset - gap, rect.Bottom); // bottom
			g.DrawArc( pen, rect.Left, rect.Bottom - arcSize.Height, arcSize.Width, arcSize.Height, 90, 90 );	// bottomleft
			g.DrawLine(pen, rect.Left, rect.Bottom - heightOffset + gap, rect.Left, rect.Top + heightOffset - gap ); // left
			g.DrawArc( pen, rect.Left, rect.Top, arcSize.Width, arcSize.Height, 180, 90 );	// topleft
		}

		private Size drawCell( PointF stringPosition, SizeF size, CellStyle cs, string content )
		{
			if( content != null )
			{
				// prepare to draw the string
				Brush foreBrush = null;
				Brush backBrush = null;
				getBrushes( cs, out foreBrush, out backBrush );

				RectangleF rect = new RectangleF( stringPosition, size );
				// Cell positions are relative to the table, so they are shifted by the Bounds
				// origin into page coordinates.
				rect.Offset( _renderdata.Bounds.Location );

				// The background is filled before the borders and text so that both are drawn on
				// top of it.
				_graphics.FillRectangle( backBrush, rect );
				
				// Truncating to int can shrink the cell by up to a pixel per side compared with
				// the filled float rectangle.
				Rectangle rectBounds = new Rectangle( (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height );

				// draw the borders
				using( RegionPainter painter = new RegionPainter() )
				{
					painter.DrawBorder( _graphics, true, rectBounds, cs.BorderStyles );
				}
                
				// remove the border from the initial positioning (we've already painted it)
				rectBounds = cs.BorderStyles.SubtractBorders( rectBounds );

                StringFormat sf = new StringFormat( StringFormat.GenericDefault );
                // Trimming and alignment are set on a copy, since GenericDefault is shared.
                sf.Trimming = cs.StringTrimming;
                sf.Alignment = CellStyle.ToStringAlignment( cs.TextAlignment );

				// draw the text
				_graphics.DrawString( content, cs.Font, foreBrush, rectBounds, sf );
				sf.Dispose();
			}

			return new Size( (int)size.Width, (int)size.Height );
		}

		/// <summary>
		/// Gets the cell rect's starting point coordinates.
		/// </summary>
		/// <param name="rowstyle">The row style of the cell's row.</param>
		/// <param name="index">The cell's column index.</param>
		/// <returns>Returns the upper-left corner of the cell.</returns>
		public PointF GetCellOrigin( RowStyle rowstyle, int index )
		{
			// X is the left border offset plus the widths of all earlier columns; for example,
			// with a 2px border and 70px columns, column 2 starts at 142.
			float x = _renderdata.TableStyle.BorderStyle.LeftLine.GetOffset();
			for( int i=0; i<index; i++ )
			{
				x += getColumnHeaderInfo( i ).Width;
			}
			
			// Y is the current vertical position, so every cell in a row shares the same top.
			return new PointF( x, _renderdata.UsedHeight );
		}
		
		/// <summary>
		/// Gets the column header for the given column, or a numbered copy of the default column header.
		/// </summary>
		/// <param name="index">The column index.</param>
		/// <returns>Returns the column header information.</returns>
		private ColumnHeader getColumnHeaderInfo( int index )
		{
			ColumnHeader ch = null;
			
			if( _tablestyle.Columns.Count > index )
			{
				ch = _tablestyle.Columns[index];
			}
			else
			{
				// Columns without their own header use a clone, so appending the index never
				// changes the shared default.
				ch = (ColumnHeader)(_tablestyle.ColumnDefault.Clone());
				ch.Text += index.ToString();
			}
			
			return ch;
		}

		/// <summary>
		/// Gets the size of a cell, including its top and bottom borders.
		/// </summary>
		/// <param name="rowstyle">The row style of the cell's row.</param>
		/// <param name="index">The cell's column index.</param>
		/// <returns>Returns the size of the cell.</returns>
		private SizeF getCellRectSize( RowStyle rowstyle, int index )
		{
			CellStyle cs		= rowstyle.GetCellStyle( index, _renderdata.ColumnCount );
			
			int width			= getColumnHeaderInfo( index ).Width;
			// The height is one line of the font plus one pixel; with a 13.6px font line this
			// gives 14.
			int height			= (int)cs.Font.GetHeight( _graphics ) +1;
			
			// Top and bottom border offsets are added, so a row's height grows with the thickness
			// of its borders.
			return new SizeF(	width,
								height +
								cs.BorderStyles.TopLine.GetOffset() +
								cs.BorderStyles.BottomLine.GetOffset() );
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Gets or sets the active Graphics object for use in rendering.
		/// </summary>
		public Graphics Canvas
		{
			get { return _graphics; }
			set { _graphics = value; }
		}
		#endregion
	}
}
