using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BrariRen.Licensing;
using BrariRen.Windows.Forms.Render;
using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	#region PrintRichTextBox class
	[ToolboxBitmap(typeof(PrintRichTextBox)),
		ToolboxItemFilter("System.Windows.Forms"),
		LicenseProvider]
	public class PrintRichTextBox : PrintAdapter
	{
		#region Private Variables

		private RichTextBox			_rtb		= null;
		/// <summary>
		/// A renderer with no control exists from the start so OnBeginPrint can reset it before any
		/// control is assigned.
		/// </summary>
		private Render.RichTextPrinter printer	= new Render.RichTextPrinter(null);
		
		private BorderStyle			_border		= null;

		private System.ComponentModel.Container components = null;

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the control to be printed.
		/// </summary>
		[
		DefaultValue(null), 
		Description("The RichTextBox control to be printed."),
		TypeConverter(typeof(ReferenceConverter))
		]
		public RichTextBox RichTextBoxControl
		{
			set
			{
				this._rtb	= value;
				// A new control gets a new renderer, dropping any position from an earlier print.
				this.printer= new Render.RichTextPrinter( this._rtb );
			}
			get
			{
				return this._rtb;
			}
		}
		
		/// <summary>
		/// Gets or sets the BorderStyle to use when printing the RichTextBox.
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
		#region Constructors

		public PrintRichTextBox(System.ComponentModel.IContainer container) : base( container )
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();

			// Set in the constructor so BorderStyles is never null after construction unless set
			// to null later.
			this._border		= new BorderStyle();
		}

		public PrintRichTextBox() : this(null)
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
		/// Manually render the contents of the RichTextBox control for printing
		/// </summary>
		[Description("Render a portion of the tree into the given Rectangle. Call this function again with the next pages' rectangle to print the next set of nodes into it.")]
		public void Draw( bool reset, Graphics g, Rectangle page, Rectangle margins, out Rectangle rused, out bool hasmorepages )
		{
			// The container isolates transform and state changes made here from the caller's
			// Graphics.
			GraphicsContainer gc	= g.BeginContainer();

			if( reset )
				this.printer.Reset();

			RegionPainter rp		= new RegionPainter();
			Region oldClip			= g.Clip;


			// Clips to the border area so text cannot draw over the border or outside the margins.
			rp.ClipToBorder(g, true, margins, this.BorderStyles);

			Rectangle contentRectangle	= this.BorderStyles.SubtractBorders( margins );
			// Shrinks one pixel on each side so content stays off the border line.
			contentRectangle.Inflate(-1,-1);

			printer.Draw( g, page, contentRectangle, out rused, out hasmorepages );
			// The format cache is only cleared after the last page, so later pages reuse the
			// measured formatting.
			if( !hasmorepages )
				this.printer.ClearFormatCache();

			// The border is drawn after the content so it sits on top of it.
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

			// Restore container
			g.EndContainer( gc );
		}

		#endregion
		#region Chained Print Adapter

		public override Rectangle ChainPrintPage(PrintPageEventArgs e, Rectangle r)
		{
			if( this._rtb == null )
				throw new System.NullReferenceException( string.Format("The RichTextBoxControl property of {0} must be set.",this.GetType().ToString()) );

			// Stays empty when the printer is inactive, so a chain sees no space used.
			Rectangle rUsed; rUsed		= new Rectangle();
			
			// Never resets here; reset only happens in OnBeginPrint, so chained calls continue the
			// text across pages.
			if( printer.IsActive )
			{
				bool moreData				= false;
				// With an inactive printer HasMorePages keeps its value from before this call.
				Draw(false, e.Graphics, e.PageBounds, r, out rUsed, out moreData);
				e.HasMorePages	= moreData;
			}

			return rUsed;			
		}

		#endregion
		#region Overrides
		/// <summary>
		/// Initiate the print activity for the RichTextBox
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			ChainPrintPage(e, e.MarginBounds);
			
			base.OnPrintPage (e);
		}

		/// <summary>
		/// Load the RichTextBox for printing.  This is also performed in "OnBeginPrint" so all chained documents will reset
		/// in the proper sequence.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			// Also reached through ChainBeginPrint, so each document in a chain starts its text
			// from the beginning.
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
