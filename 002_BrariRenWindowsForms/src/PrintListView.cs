using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BrariRen.Windows.Forms.Render;
using BrariRen.Windows.Forms.Design;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using BrariRen.Licensing;

namespace BrariRen.Windows.Forms
{
	#region PrintListView
	[LicenseProvider,
		ToolboxBitmap(typeof(PrintListView))]
	public class PrintListView : PrintAdapter, ISupportInitialize
	{
		#region Private Variables
		
		/// <summary>
		/// Set between BeginInit and EndInit so the TableStyle getter does not rebuild the style
		/// from a ListView that is not yet assigned.
		/// </summary>
		private bool isDesignTime	= false;
		private bool reset			= true;
		private Container components = null;
		
		#endregion
		#region Public events

		public delegate void BeginRowEventHandler(BeginRowEventArgs e);

		#endregion
		#region Events
		
		/// <summary>
		/// Occurs prior to printing the first cell of each row.
		/// </summary>
		public event BeginRowEventHandler BeginRow;

		#endregion
		#region Public properties

		private Render.ListViewRenderer	renderer			= null;
		private TableStyle				_style		= new TableStyle();
		private System.Windows.Forms.ListView _list	= null;
		/// <summary>
		/// When false the style is rebuilt from the ListView each time TableStyle is read outside
		/// design time.
		/// </summary>
		private bool _customStyle	= false;
		private bool _customWidths	= true;
		
		
		/// <summary>
		/// Gets or sets the ListView control to print.
		/// </summary>
		[
		Description("Specifies the source of data for the component."),
		Category("Data"), 
		DefaultValue(null), 
		TypeConverter(typeof(ReferenceConverter))
		]
		public System.Windows.Forms.ListView ListViewControl
		{
			get
			{
				return this._list;
			}
			set
			{
				this._list	= value;
			}
		}
		
		/// <summary>
		/// Gets or sets the TableStyle used to render the ListView control.  By default, this style reflects the settings of the ListView control.  However,
		/// this table style can either be used to override the settings of the existing ListView control or as the basis for a completely different rendering
		/// of the ListView.
		/// </summary>
		[
		Description("Specifies the TableStyle to use when printing the ListView control contents"),
		Category("Appearance")
		]
		public TableStyle TableStyle
		{
			// Reading this property can replace the stored style, so a style set while CustomStyle
			// is false is overwritten on the next read.
			get
			{
				if( !this.isDesignTime && !this._customStyle )
					this.CreateStyleForListView();

				// This style will be reset the first time this property is accessed.
				return this._style;
			}
			set
			{
				this._style		= value;
			}
		}
		
		/// <summary>
		/// If true, the Table Style property will be used instead of the default style inferred from the ListView.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Specifies whether the TableStyle is inferred from the ListView control's settings, or whether from the custom style settings from the TableStyle property will be used"),
		RefreshProperties(RefreshProperties.All)
		]
		public bool CustomStyle
		{
			// Turning the custom style off also turns custom widths off; turning it on leaves
			// widths unchanged.
			set
			{
				this._customStyle			= value;
				
				// If custom style is not being used, then the "CustomColumnWidths" property should be automatically
				// changed to false.
				if( !this._customStyle )
				{
					this._customWidths		= false;
				}
			}
			get
			{
				return this._customStyle;
			}
		}

		/// <summary>
		/// Determines whether or not the column widths from the table style are allowed to be honored.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(true),
		Description("Specifies whether the custom column widths specified in the TableStyle ColumnDefault and Columns collection are used, or whether column width are inferred from the ListView settings")
		]
		public bool CustomColumnWidths
		{
			set
			{
				this._customWidths			= value;
			}
			get
			{
				return this._customWidths;
			}
		}

		/// <summary>
		/// Returns the internal helper object.  If it is not yet intialized, create it now.
		/// </summary>
		internal Render.ListViewRenderer Renderer
		{
			// Creates the renderer with reset so members that need it work before the first print.
			get
			{
				if( this.renderer == null )
					this.GenerateTablePrinter( true );

				return this.renderer;
			}
		}

		#endregion
		#region Constructors

		public PrintListView(System.ComponentModel.IContainer container) : base( container )
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		public PrintListView() : this(null)
		{}

		#endregion
		#region Windows.Forms Class Composition

		private void InitializeComponent()
		{
			components				= new System.ComponentModel.Container();
		}

		#endregion
		#region PrintDocument Overrides
		
		public override Rectangle ChainPrintPage(PrintPageEventArgs e, Rectangle r)
		{
			if( this._list == null )
				throw new System.NullReferenceException( string.Format("The ListViewControl property of {0} must be set.",this.GetType().ToString()) );

			Rectangle rUsed;
			bool moreData = false;

			Draw(this.reset, e.Graphics, e.PageBounds, r, out rUsed, out moreData);
			e.HasMorePages	= moreData;
			// Cleared after each page so later pages continue the same renderer rather than
			// restarting.
			this.reset		= false;

			return rUsed;			
		}
		
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			// Makes the first page of the run regenerate the renderer and style.
			this.reset		= true;
			base.OnBeginPrint (e);
		}

		/// <summary>
		/// Renders the contents of the ListView control for printing.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			ChainPrintPage( e, e.MarginBounds );

			base.OnPrintPage (e);
		}
		
		#endregion

		/// <summary>
		/// Generate a TableStyle from the current ListView's settings
		/// </summary>
		[
		Description("Returns a new TableStyle with settings corresponding to the current settings of the ListView.")
		]
		public TableStyle CreateTableStyleFromListView(System.Windows.Forms.ListView listview)
		{
			if( listview == null )
				throw new System.ArgumentNullException("listview","ListView parameter must be specified for this method.");

	
			TableStyle theStyle = new TableStyle();
			// The renderer fills a fresh style from the ListView's settings; the stored style is
			// not touched.
			this.Renderer.ConfigureTable( listview, theStyle );
			// Parentheses around the control name mark the style as inferred from a ListView.
			theStyle.Name			= "(" + listview.Name + ")";

			return theStyle;
		}

		/// <summary>
		/// Generate a DataTable from the current ListView's settings
		/// </summary>
		[
		Description("Returns a new DataTable built from the data in the ListView.")
		]
		public DataTable CreateDataTableFromListView(System.Windows.Forms.ListView listview, bool honorColumnReorder)
		{
			if( listview == null )
				throw new System.ArgumentNullException("listview","ListView parameter must be specified for this method.");

			DataTable dt	= null;
			this.Renderer.BuildDataTable( listview, honorColumnReorder, out dt );

			return dt;
		}

		#region Object Methods
		/// <summary>
		/// Measure the ListView to be printed
		/// </summary>
		[
		Description("Measure the Size of the complete table including headings and borders, ignoring pagination.")
		]
		public Size Measure( Graphics g )
		{
			// Always rebuilds the renderer so the size reflects the ListView's current contents.
			this.GenerateTablePrinter(true);
			return this.Renderer.Measure( g );
		}

		/// <summary>
		/// Draw the ListView to the given rectangle.
		/// </summary>
		[
		Description("Render a portion of the tree into the given Rectangle. Call this function again with the next pages' rectangle to print the next set of nodes into it.")
		]
		public void Draw( bool reset, Graphics g, Rectangle page, Rectangle margins, out Rectangle rused, out bool hasmorepages )
		{
			// With reset false the existing renderer continues; with no renderer yet
			// GenerateTablePrinter throws ArgumentException.
			this.GenerateTablePrinter( reset );
			this.Renderer.Draw( g, page, margins, out rused, out hasmorepages );

			// Print Trial Version
			GraphicsState gs		= g.Save();
			
			String trialString		= "TRIAL VERSION";
			Font	trialFont		= new Font("Arial", 60f);
			g.TextRenderingHint  	= System.Drawing.Text.TextRenderingHint.AntiAlias;
			
			SizeF trialSize			= g.MeasureString( trialString, trialFont );

			Point trialPoint		= new Point( page.Width/2, page.Height/2 );
			g.TranslateTransform( trialPoint.X, trialPoint.Y );
			g.RotateTransform( 315 );

			trialPoint				= new Point( -(int)(trialSize.Width/2f), -(int)(trialSize.Height/2f) );
			g.DrawString( trialString, trialFont, Brushes.Gray, trialPoint );
			trialFont.Dispose();

			g.Restore( gs );
		}

		/// <summary>
		/// Opens the TableStyle Editor form to edit the settings of the TableStyle for this PrintListView component.
		/// </summary>
		public void EditStyle()
		{
			TableStyleEditor tf		= new TableStyleEditor();
			
			if( tf.GetEditStyle(null) == System.Drawing.Design.UITypeEditorEditStyle.Modal )
			{
				ServiceContainer sp		= new ServiceContainer();
				RuntimeContext context	= new RuntimeContext(null, null);
				sp.AddService( typeof(System.Windows.Forms.Design.IWindowsFormsEditorService), context );

				this._style		= tf.EditValue( context, sp, this._style ) as TableStyle;
			}
			else
			{
				MessageBox.Show("This editor cannot be started modally.");
			}
		}

		/// <summary>
		/// The event has been fired to begin printing a row.
		/// </summary>
		public virtual void OnBeginRow()
		{
			// One property must be modified in special circumstances if the default style from the ListView is being used.
			if( this._list.HeaderStyle == ColumnHeaderStyle.None && !this._customStyle && this.Renderer.StartRow == 0 )
			{
				// If this is the first time someone has accessed the TableStyle and the HeaderStyle is NONE, then the
				// first row's cells will be working off the default cell style... which has a border on it.  We must nullify that border so
				// the first row of the printout does not have any borders showing through.
				
				this.Renderer.CurrentRowStyle				= this.Renderer.CurrentRowStyle.Clone() as RowStyle;
				// The first row's top border is drawn as a light line in place of the default cell
				// border.
				LineStyle clearLine										= new LineStyle(Color.LightGray, DashStyle.Solid, true, 1f);
				this.Renderer.CurrentRowStyle.CellStyleDefault.BorderStyles.TopLine		= clearLine;
				foreach(CellStyle cs in this.Renderer.CurrentRowStyle.CellStyles)
				{
					cs.BorderStyles.TopLine								= clearLine;
				}
			}

			// Read after the header adjustment, so handlers see the modified row style.
			BeginRowEventArgs e	= new BeginRowEventArgs(this, this.Renderer.CurrentRow, this.Renderer.StartRow, this.Renderer.CurrentRowStyle);
		
			if( this.BeginRow != null )
				this.BeginRow( e );

			this.Renderer.CurrentRowStyle		= e.RowStyle;
		}
		#endregion

		#region Helpers
		
		/// <summary>
		/// Call the helper class's generation method
		/// </summary>
		private void GenerateTablePrinter( bool reset )
		{
			if( reset )
			{
				// The renderer is built before the style is regenerated; the style is attached to
				// it again at the end.
				this.renderer				= new Render.ListViewRenderer(this._list, this._style, new Render.DataTableRenderer.DataChangedHandler(OnBeginRow) );
									
				if( !this.CustomStyle )
					this.CreateStyleForListView();

				// With a custom style but no custom widths, columns are rebuilt from the ListView
				// in display order, keeping the rest of the custom style.
				if( this.CustomStyle && !this.CustomColumnWidths )
				{
					this._style.Columns.Clear();
					int[] columnsToRender = this.renderer.GetColumnOrder(this._list, true);
					System.Windows.Forms.ColumnHeader ch;
					foreach(int colIndex in columnsToRender)
					{
						// Copy the header's text, width and alignment.
						ch				= this._list.Columns[colIndex];
						this._style.Columns.Add( new ColumnHeader(ch.Text, ch.Width, ch.TextAlign) );
					}
				}
			}
			else if( !reset && this.renderer == null )
			{
				// Can't call reset == false w/o the base object being initialized first.
				throw new System.ArgumentException("Reset must be set true the first time Draw is called.", "reset");
			}
			
			// Attaches the style here because CreateStyleForListView may have replaced the style
			// object after the renderer was built.
			this.renderer.TableStyle		= this._style;
		}

		/// <summary>
		/// Fills the TableStyle property with style settings from the ListView
		/// </summary>
		private void CreateStyleForListView()
		{
			// With no ListView assigned the current style is kept.
			if( this._list != null )			
				this._style				= this.CreateTableStyleFromListView(this._list);
		}

		#endregion
		#region ISupportInitialize Members

		/// <summary>
		/// Sets the designtime flag, so the TableStyle property doesn't get initialized prematurely.
		/// </summary>
		public void BeginInit()
		{
			this.isDesignTime						= true;
		}

		/// <summary>
		/// Resets the design-time flag.
		/// </summary>
		public void EndInit()
		{
			// The renderer is built once the designer has set both the ListView and the style,
			// ending the deferred set-up.
			if( this._list != null )
			{
				// Now that the style exists, create the renderer.
				this.renderer		= new Render.ListViewRenderer(this._list, this._style, new Render.DataTableRenderer.DataChangedHandler(OnBeginRow) );
			}

			this.isDesignTime						= false;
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
