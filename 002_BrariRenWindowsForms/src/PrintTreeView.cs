using System;
using BrariRen.Windows.Forms.Render;
using BrariRen.Windows.Forms.Design;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Printing;
using BrariRen.Licensing;


namespace BrariRen.Windows.Forms
{
	#region PrintTreeView class
	/// <summary>
	/// Summary description for PrintTreeView.
	/// </summary>
	[ToolboxBitmap(typeof(PrintTreeView)),
		ToolboxItemFilter("System.Windows.Forms"),
		LicenseProvider]
	public class PrintTreeView : PrintAdapter
	{
		#region Private Variables
		
		private TreeView	_tree		= null;
		/// <summary>
		/// A placeholder printer with no tree lets AutoDetectRootNodes and RootNodes be used before
		/// a tree is assigned.
		/// </summary>
		private Render.TreeViewPrinter	printer		= new Render.TreeViewPrinter(null, true);

		private bool		_expand		= true;
		private BorderStyle _border		= null;

		private System.ComponentModel.Container components = null;

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the TreeView control to be printed.
		/// </summary>
		[
		DefaultValue(null), 
		Description("The TreeView control to be printed."),
		TypeConverter(typeof(ReferenceConverter))
		]
		public TreeView TreeViewControl
		{
			set
			{
				this._tree	= value;
				// Assigning a tree replaces the printer; the root nodes and auto-detect setting
				// made earlier move to the new one.
				Render.TreeViewPrinter previousPrinter = this.printer;
				this.printer= new Render.TreeViewPrinter( this._tree, this._expand);
				this.printer.AutoDetectRootNodes = previousPrinter.AutoDetectRootNodes;
				this.printer.RootNodes.AddRange( previousPrinter.RootNodes );
			}
			get
			{
				return this._tree;
			}
		}
		
		/// <summary>
		/// Gets or sets a value which specifies whether or not the TreeView is printed in its current expansion, or
		/// whether all nodes will be fully expanded for printing.
		/// </summary>
		[
		DefaultValue(true), 
		Description("Specifies whether to print the tree in its current state, or to fully expand every node on the printout.")
		]
		public bool PrintTreeExpanded
		{
			set
			{
				this._expand		= value;

				// Changes reach the printer only once a tree is assigned; a later tree assignment
				// passes the stored value instead.
				if( this._tree != null )
					this.printer.PrintCollapsed = this._expand;
			}
			get
			{
				return this._expand;
			}
		}

		/// <summary>
		/// Gets or sets a value which determines whether root nodes are automatically detected, or whether they are specified by the programmer.
		/// </summary>
		[
		DefaultValue(true), 
		Description("Specifies whether root nodes are automatically detected, or are specied by the user.")
		]
		public bool AutoDetectRootNodes
		{
			set
			{
				this.printer.AutoDetectRootNodes	= value;
			}
			get
			{
				return printer.AutoDetectRootNodes;
			}
		}

		/// <summary>
		/// Returns the TreeNode collection which specifies the root nodes for outputting to a printout.
		/// </summary>
		[
		Browsable(false),
		Description("Gets the root nodes collection to be used when rendering the TreeView to a printout.")
		]
		public System.Collections.ArrayList RootNodes
		{
			get
			{
				return this.printer.RootNodes;
			}
		}

		/// <summary>
		/// Gets or sets the BorderStyle to use when printing the TreeView.
		/// </summary>
		[
		Category("Appearance"),
		Description("Specifies the printed BorderStyle")
		]
		public BorderStyle BorderStyles
		{
			set
			{
				this._border		= value;
			}
			get
			{
				return this._border;
			}
		}

		#endregion
		#region Constructor

		public PrintTreeView(System.ComponentModel.IContainer container) : base( container )
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();

			// Set in the constructor so BorderStyles is never null after construction unless set
			// to null later.
			this._border		= new BorderStyle();
		}

		public PrintTreeView() : this(null)
		{}

		#endregion
		#region Windows.Forms Class Composition

		private void InitializeComponent()
		{
			components			= new System.ComponentModel.Container();
		}

		#endregion

		#region Object Methods

		/// <summary>
		/// Manually render the contents of the TreeView control for printing
		/// </summary>
		[Description("Render a portion of the tree into the given Rectangle. Call this function again with the next pages' rectangle to print the next set of nodes into it.")]
		public void Draw( bool reset, Graphics g, Rectangle page, Rectangle margins, out Rectangle rused, out bool hasmorepages )
		{
			if( reset )
				this.printer.Reset();

			RegionPainter rp		= new RegionPainter();

			// Saved before ClipToBorder changes the clip, and put back at the end of Draw.
			Region oldClip			= g.Clip;

			rp.ClipToBorder(g, true, margins, this.BorderStyles);

			Rectangle contentRectangle	= this.BorderStyles.SubtractBorders( margins );
			// Shrinks one pixel on each side so nodes stay off the border line.
			contentRectangle.Inflate(-1,-1);

			this.printer.Draw( g, page, contentRectangle,out rused, out hasmorepages );

			// The border is drawn after the nodes so it sits on top of them.
			rp.DrawBorder(g, true, margins, this.BorderStyles);
			rp.Dispose();
			// The border encloses the whole rectangle, so all of it counts as used.
			if( this.BorderStyles.HasVisibleBorder )
				rused = margins;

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

			// Restore clip
			g.Clip					= oldClip;
			oldClip.Dispose();
		}
		#endregion
		#region Chained Print Adapter

		public override Rectangle ChainPrintPage(PrintPageEventArgs e, Rectangle r)
		{
			if( this._tree == null )
				throw new System.NullReferenceException( string.Format("The TreeViewControl property of {0} must be set.",this.GetType().ToString()) );

			Rectangle rUsed; rUsed		= new Rectangle();
			bool moreData				= false;
			
			// Never resets; OnBeginPrint resets the printer, so pages continue from the last node
			// printed.
			Draw(false, e.Graphics, e.PageBounds, r, out rUsed, out moreData);
			e.HasMorePages	= moreData;

			return rUsed;			
		}

		#endregion
		#region Overrides
		/// <summary>
		/// Printed each page
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			ChainPrintPage(e, e.MarginBounds);
			
			base.OnPrintPage (e);
		}

		/// <summary>
		/// Prepares the tree printer object for printing
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			// Also reached through ChainBeginPrint, so chained trees restart from their first
			// node.
			printer.Reset();
			base.OnBeginPrint (e);
		}

		#endregion
		#region Reset and Persistence


		/// <summary>
		/// Returns the BorderStyles to its default.
		/// </summary>
		private void ResetBorderStyles()
		{
			this.BorderStyles	= new BorderStyle();
		}


		/// <summary>
		/// Checks whether or not the BorderStyles has been modified
		/// </summary>
		private bool ShouldSerializeBorderStyles()
		{
			return !this.BorderStyles.IsDefaultBorderStyle;
		}

		#endregion
		
	}
	#endregion
}
