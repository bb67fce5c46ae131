using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using BrariRen.Printing;
using BrariRen.Windows.Forms.Render;
using BrariRen.Licensing;

namespace BrariRen.Windows.Forms
{
	#region PrintAdapter
	/// <summary>
	/// Summary description for PrintAdapter.
	/// </summary>
	[LicenseProvider(typeof(PrintAdapterLicenseProvider))]
	public abstract class PrintAdapter : PrintDocument, IChainedDocument
	{
		#region Private Variables
		
		/// <summary>
		/// Held only so it can be disposed with the component.
		/// </summary>
		private ELNEROLicense license;
		
		#endregion
		#region Constructors
		
		/// <summary>
		/// LicenseManager.Validate throws LicenseException when no valid license is found, so
		/// construction fails before the component joins the container.
		/// </summary>
		protected PrintAdapter(System.ComponentModel.IContainer container) 
		{	
			//check if valid license
			this.license = (ELNEROLicense) LicenseManager.Validate(typeof(PrintAdapter), this );


			if( container != null )
				//add component to container
				container.Add( this );
		}
		#endregion
		#region Objext methods

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The license is disposed only on explicit Dispose, not from the finalizer path, and
			// is nulled so a second Dispose does nothing.
			if( disposing && this.license != null )
			{
				this.license.Dispose();
				this.license = null;
			}
			base.Dispose( disposing );
		}

		#endregion
		
		#region IChainedDocument Members

		/// <summary>
		/// Called by PrintChainManager derived objects when a series of documents are printing in sequence.
		/// Performs 'OnBeginPrint' activities.
		/// </summary>
		public virtual void ChainBeginPrint(PrintChainManager printChainManager, PrintEventArgs e)
		{
			// The chain's controller and printer settings are copied before OnBeginPrint so
			// subclasses reset against the shared job.
			if( printChainManager == null )
				throw new System.NullReferenceException("Reference to calling PrintChainManager must be passed when calling IChainedDocument.ChainBeginPrint.");

			this.PrintController	= printChainManager.PrintController;
			this.PrinterSettings	= printChainManager.PrinterSettings;
			
			// Subclasses reset their page state in OnBeginPrint, so chained and standalone
			// printing start the same way.
			OnBeginPrint( e );
		}
			
		/// <summary>
		/// Performs same contents as within 'OnPrintPage' override.  Returns a Rectangle containing
		/// the rectangle region actually used by the last print event so the next IChainedDocument object in the
		/// chain can know where to begin printing.
		/// </summary>
		public virtual Rectangle ChainPrintPage( PrintPageEventArgs e, Rectangle r )
		{
			// Base behaviour prints nothing, ends the document and reports no space used.
			e.HasMorePages = false;
			return Rectangle.Empty;
		}
			
		/// <summary>
		/// Called by PrintChainManager derived objects when a series of documents are printing in sequence.
		/// Performs 'OnEndPrint' activities.
		/// </summary>
		public virtual void ChainEndPrint(PrintEventArgs e)
		{
			OnEndPrint( e );
		}
		
		/// <summary>
		/// Called by PrintChainManager derived objects when a series of documents are printing in sequence.
		/// Performs 'OnQueryPageSettings' activities.
		/// </summary>
		public virtual void ChainQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			OnQueryPageSettings( e );
		}
		
		#endregion
	}
	#endregion
}
