using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using BrariRen.Windows.Forms.Render;
using BrariRen.Windows.Forms.Design;

using BrariRen.Licensing;

namespace BrariRen.Windows.Forms
{
	#region PrintDataTable
	/// <summary>
	/// Summary description for PrintDataTable.
	/// </summary>
	[
		ToolboxBitmap(typeof(PrintDataTable))
	, LicenseProvider]
	public class PrintDataTable : PrintAdapter
	{
		#region Private Variables
		private Container components = null;
		private object _dataSource = null;

		/// <summary>
		/// Created per print run or per Measure; its DataChanged event drives the BeginRow event.
		/// </summary>
		private Render.DataTableRenderer renderer = null;
		private TableStyle _style = new TableStyle();
		/// <summary>
		/// True means the next page must rebuild the renderer and start from the first row.
		/// </summary>
		private bool reset = true;

		#region Custom Event Delegates

		public delegate void BeginRowEventHandler(BeginRowEventArgs e);
		
		#endregion
		#region Event Declarations

		/// <summary>
		/// Occurs prior to printing the first cell of each row.
		/// </summary>
		public event BeginRowEventHandler BeginRow;

		#endregion

		#endregion
		#region Constructors

		public PrintDataTable(System.ComponentModel.IContainer container) : base( container )
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		public PrintDataTable() : this(null)
		{}

		#endregion
		#region Windows.Forms Class Composition

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion
		#region Custom Properties
		
		/// <summary>
		/// Gets or sets the data source for this control.  This value can be a datatable or dataview.
		/// </summary>
		[
		Category("Data"), 
		DefaultValue(null), 
		TypeConverter(typeof(DataSourceConverter)), 
		Description("Specifies the source of data for the component.")
		]
		public object DataSource
		{
			set
			{
				if( value != null && !(value is DataTable) && !(value is DataView) )
					throw new System.ArgumentException("Property must be of type DataTable or DataView","DataSource");

				this._dataSource = value;
			}
			get
			{
				return this._dataSource;
			}
		}

		/// <summary>
		/// Specifies the style to be used when printing the data table.
		/// </summary>
		[
		Category("Appearance"), 
		Description("Specifies the TableStyle to use when printing the table.")
		]
		public TableStyle TableStyle
		{
			get
			{
				return _style;
			}
			set
			{
				this._style = value;
			}
		}
		#endregion
		#region Object Methods
		
		/// <summary>
		/// Manually measure the contents of the datatable for printing
		/// </summary>
		[Description("Measure the Size of the complete table including headings and borders, ignoring pagination.")]
		public Size Measure( Graphics g )
		{
			// Measure builds a fresh renderer and clears reset, so a print run that follows reuses
			// it instead of starting over.
			renderer					= new Render.DataTableRenderer(this._dataSource, this._style);
			renderer.DataChanged		+= new Render.DataTableRenderer.DataChangedHandler(this.OnBeginRow);
			this.reset			= false;
			return renderer.Measure( g );
		}

		/// <summary>
		/// Manually render the contents of the datatable for printing
		/// </summary>
		[Description("Render a portion of the tree into the given Rectangle. Call this function again with the next pages' rectangle to print the next set of nodes into it.")]
		public void Draw( bool reset, Graphics g, Rectangle page, Rectangle margins, out Rectangle rectangleUsed, out bool hasMorePages )
		{
			// A null renderer forces a rebuild even when the caller asks to continue, so a first
			// call with reset false still works.
			if( reset || renderer == null )
			{
				renderer					= new Render.DataTableRenderer(this._dataSource, this._style);
				renderer.DataChanged		+= new Render.DataTableRenderer.DataChangedHandler(this.OnBeginRow);
				this.reset			= false;
			}

			// Continues from where the previous call stopped unless the renderer was just rebuilt.
			renderer.Draw(g, page, margins, out rectangleUsed, out hasMorePages);

			// Print Trial Version
			GraphicsState gs		= g.Save();
			
			String trialString		= "TRIAL VERSION";
			Font	trialFont		= new Font("Arial", 60f);
			g.TextRenderingHint  	= System.Drawing.Text.TextRenderingHint.AntiAlias;
			
			SizeF trialSize			= g.MeasureString( trialString, trialFont );

			// The watermark is centred on the page bounds, not the margins, and turned 315 degrees
			// so it runs diagonally.
			Point trialPoint		= new Point( page.Width/2, page.Height/2 );
			g.TranslateTransform( trialPoint.X, trialPoint.Y );
			g.RotateTransform( 315 );

			// After translating and rotating, the text is offset by half its measured size so its
			// middle sits on the page centre.
			trialPoint				= new Point( -(int)(trialSize.Width/2f), -(int)(trialSize.Height/2f) );
			g.DrawString( trialString, trialFont, Brushes.Gray, trialPoint );
			trialFont.Dispose();

			// Restores the transform and rendering hint so later drawing on this Graphics is
			// unaffected.
			g.Restore( gs );
		}

		/// <summary>
		/// Opens the TableStyle Editor form to edit the settings of the TableStyle for this PrintDataTable component.
		/// </summary>
		public void EditStyle()
		{
			TableStyleEditor tf		= new TableStyleEditor();
			
			if( tf.GetEditStyle(null) == System.Drawing.Design.UITypeEditorEditStyle.Modal )
			{
				ServiceContainer sp		= new ServiceContainer();
				RuntimeContext context	= new RuntimeContext(null, null);
				sp.AddService( typeof(System.Windows.Forms.Design.IWindowsFormsEditorService), context );

				// A cancelled or unconvertible result makes the as cast leave the style null.
				this._style		= tf.EditValue( context, sp, this._style ) as TableStyle;
			}
			else
			{
				MessageBox.Show("This editor cannot be started modally.");
			}
		}

		#endregion
		#region Chained Print Adapter

		/// <summary>
		/// Activates BeginRow event propagation from the IChained document
		/// </summary>
		public virtual void OnBeginRow()
		{
			// Row values are read from the renderer that raised the event, so this is only valid
			// while renderer is set.
			BeginRowEventArgs e	= new BeginRowEventArgs(this, renderer.CurrentRow, renderer.StartRow, renderer.CurrentRowStyle);
			
			if( this.BeginRow != null )
				this.BeginRow( e );

			// Handlers may swap the row style in the event args; whatever they leave is used to
			// draw the row.
			renderer.CurrentRowStyle	= e.RowStyle;
		}

		public override Rectangle ChainPrintPage(PrintPageEventArgs e, Rectangle r)
		{
			// Checked here so both standalone printing and chained printing fail with the same
			// message.
			if( this._dataSource == null )
				throw new System.NullReferenceException( string.Format("The DataSource property of {0} must be set.",this.GetType().ToString()) );

			Rectangle rUsed;
			bool moreData = false;

			// The first page after OnBeginPrint rebuilds the renderer; Draw then clears reset so
			// later pages continue.
			Draw(this.reset, e.Graphics, e.PageBounds, r, out rUsed, out moreData);
			e.HasMorePages	= moreData;

			return rUsed;			
		}

		#endregion
		#region PrintDocument overrides
		
		/// <summary>
		/// Renders the contents of the data table for printing.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			// The margin bounds are the starting rectangle when printed alone; in a chain the
			// caller passes its own rectangle.
			ChainPrintPage(e, e.MarginBounds);
			
			base.OnPrintPage (e);
		}

		/// <summary>
		/// Resets all internal print values
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			// Forces the first page of each run to start from the first row.
			reset			= true;
			base.OnBeginPrint (e);
		}

		#endregion
		#region Reset and Persistence


		/// <summary>
		/// Returns the TableStyle to its default.
		/// </summary>
		private void ResetTableStyle()
		{
			this.TableStyle	= new TableStyle();
		}


		/// <summary>
		/// Checks whether or not the TableStyle has been modified
		/// </summary>
		private bool ShouldSerializeTableStyle()
		{
			return !this.TableStyle.IsDefaultTableStyle;
		}

		#endregion
	}
	#endregion
}
