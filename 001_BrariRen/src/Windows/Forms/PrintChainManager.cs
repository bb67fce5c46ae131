using System;
using System.ComponentModel;
using BrariRen.Printing;
using System.Drawing.Printing;
using System.Drawing;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// This class is used to print multiple documents on a single page, or to have documents
	/// supporting multiple pages.
	/// </summary>
	[ToolboxBitmap(typeof(PrintChainManager))]
	public class PrintChainManager : System.Drawing.Printing.PrintDocument
	{
		#region Internal Data
		private IChainedDocument activeDocument;
		/// <summary>
		/// Minus one means no document started yet; the first NextDocument call moves it to zero.
		/// </summary>
		private int currentDocIndex;
		private int pageNumber;
		private System.ComponentModel.Container components = null;
		private ChainedDocumentCollection documentCollection;

		private bool flowDocuments;
		private int gap;
		/// <summary>
		/// False once a document has drawn on the current page; read by documents to learn whether
		/// they begin the page.
		/// </summary>
		private bool firstDocumentOnPage;

		#endregion
		#region Public Properties

		/// <summary>
		/// This indicates whether the page drawing is flowing onto the first document on the page.
		/// </summary>
		[Browsable(false)]
		public bool FirstDocumentOnPage
		{
			get {return this.firstDocumentOnPage;}
		}

		/// <summary>
		/// This specifies the distance between documents on a flowing page
		/// </summary>
		[DefaultValue(0)]
		public int Gap
		{
			get { return this.gap; }
			set { this.gap = value; }
		}

		/// <summary>
		/// This specifies whether documents should flow onto the same page if the
		/// number of pages is less than the number of documents.
		/// </summary>
		[DefaultValue(true)]
		public bool FlowDocuments
		{
			get { return this.flowDocuments; }
			set { flowDocuments = value; }
		}

		/// <summary>
		/// This specifies the current document being drawn.
		/// </summary>
		[Browsable(false)]
		public IChainedDocument ActiveDocument
		{
			get {return this.activeDocument;}
		}

		/// <summary>
		/// This specifies the number of the page currently being generated.
		/// </summary>
		[Browsable(false)]
		public int PageNumber
		{
			get {return this.pageNumber;}
		}

		/// <summary>
		/// This specifies the collection of documents which supports the <see cref="IChainedDocument"/> interface.
		/// </summary>
		/// <remarks>
		/// When using the Visual Studio design interface, this collection editor will only support the insertion of
		/// <see cref="PrintChainItem"/> object instances. In this case, you could then specify the <see cref="IChainedDocument"/> instances
		/// within that item.
		/// </remarks>
		[Browsable(false)]
		public ChainedDocumentCollection Documents
		{
			get {return this.documentCollection;}
		}
		#endregion
		#region Constructor and Methods

		/// <summary>
		/// This initializes a new instance of the <see cref="PrintChainManager"/> object.
		/// </summary>
		/// <param name="container">The <see cref="IContainer"/> that this instance should belong to, or null.</param>
		public PrintChainManager(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			if (container != null)
			{
				container.Add(this);
			}

			this.documentCollection = new ChainedDocumentCollection();
			// Set after the collection exists but before Reset, which does not touch these
			// settings.
			this.flowDocuments = true;	// default

			// This call is required by the Windows.Forms Designer.
			Reset();
			InitializeComponent();
		}

		/// <summary>
		/// This initializes a new instance of the <see cref="PrintChainManager"/> object.
		/// </summary>
		public PrintChainManager()
			: this(null)
		{
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// This allows a derived class to receive events when page has completed printing.
		/// </summary>
		/// <param name="e">The event arguments which describes the current print job settings.</param>
		protected virtual void OnPrintPageComplete(PrintPageCompleteEventArgs e)
		{
			if (this.PrintPageComplete != null)
			{
				this.PrintPageComplete(this, e);
			}
		}

		/// <summary>
		/// This sets all of the state data to initial starting defaults.
		/// </summary>
		private void Reset()
		{
			this.activeDocument = null;
			this.currentDocIndex = -1;
			this.pageNumber = 0;
		}

		/// <summary>
		/// This determines the next document to query for printing, if any.
		/// </summary>
		/// <param name="sequential">Indicates if this call is the first or second for a print page.</param>
		/// <param name="givePage">Indicates whether any print pages are to be yielded.</param>
		/// <param name="cancel">Indicates whether the print job should stop.</param>
		private void NextDocument(ref bool sequential, ref bool givePage, ref bool cancel)
		{
			// The finishing document ends before the next begins, and a cancel from either end is
			// merged into the caller's flag.
			if (this.activeDocument != null)
			{
				System.Drawing.Printing.PrintEventArgs endArgs = new PrintEventArgs();
				this.activeDocument.ChainEndPrint(endArgs);
				cancel |= endArgs.Cancel;
			}
			bool advanced = false;
			this.currentDocIndex++;
			if (this.currentDocIndex < this.documentCollection.Count)
			{
				this.activeDocument = this.documentCollection[this.currentDocIndex];
				advanced = true;
				System.Drawing.Printing.PrintEventArgs beginArgs = new PrintEventArgs();
				this.activeDocument.ChainBeginPrint(this, beginArgs);
				cancel |= beginArgs.Cancel;
				/// When the document changes.
				this.OnDocumentChanged(System.EventArgs.Empty);
			}
			else
			{
				this.activeDocument = null;
			}
			// Asks the caller to try fitting the new document on the same page only when flowing
			// is on.
			sequential = (advanced && this.flowDocuments);
			// False once the collection is exhausted, which ends the print job.
			givePage = advanced;
		}

		/// <summary>
		/// This triggers the processing of the <see cref="ChainPrintingPage"/> event to allow
		/// derived classes to handle this event.
		/// </summary>
		protected virtual void OnChainPrintingPage(System.EventArgs e)
		{
			if (this.ChainPrintingPage != null)
			{
				this.ChainPrintingPage(this, e);
			}
		}

		/// <summary>
		/// This triggers the processing of the <see cref="DocumentChanged"/> event to allow
		/// derived classes to handle this event.
		/// </summary>
		protected virtual void OnDocumentChanged(System.EventArgs e)
		{
			if (this.DocumentChanged != null)
			{
				this.DocumentChanged(this, e);
			}
		}
		#endregion

		#region Events and Delegates

		/// <summary>
		/// This handler type is used to provide notifications when a page for a document has finished printing.
		/// </summary>
		public delegate void PrintPageCompleteEventHandler(object sender, PrintPageCompleteEventArgs e);

		/// <summary>
		/// This event is raised when a new <see cref="IChainedDocument"/> within the collection has started printing.
		/// </summary>
		public event System.EventHandler DocumentChanged;

		/// <summary>
		/// This event is raised before each page is printed by a component implementing <see cref="IChainedDocument"/>.
		/// </summary>
		public event EventHandler ChainPrintingPage;

		/// <summary>
		/// This event is raised when a page from an <see cref="IChainedDocument"/> has completed printing.
		/// </summary>
		public event PrintPageCompleteEventHandler PrintPageComplete;
		#endregion
		#region PrintDocument Overrides
		/// <summary>
		/// This initializes begins a new print job.
		/// </summary>
		protected override void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e)
		{
			// Initialize state data
			Reset();

			base.OnBeginPrint (e);
		}

		/// <summary>
		/// This informs the print job that printing has ended. This allows it to perform cleanup task such as releasing memory.
		/// </summary>
		protected override void OnEndPrint(System.Drawing.Printing.PrintEventArgs e)
		{
			// A document still active when the job is cancelled or stops gets its end call too.
			if (this.activeDocument != null)
			{
				this.activeDocument.ChainEndPrint(new PrintEventArgs());
				this.activeDocument = null;
			}
			base.OnEndPrint (e);
		}

		/// <summary>
		/// This should be used to actually draw the graphics onto the current page of the print job.
		/// </summary>
		protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
		{
			System.Drawing.Rectangle marginBounds = e.MarginBounds;
			System.Drawing.Rectangle newBounds = System.Drawing.Rectangle.Empty;
			bool sequential = false;
			bool hasMoreToPrint = e.HasMorePages;
			bool cancel = false;
			this.firstDocumentOnPage = true;
			// Counts from one, since Reset sets it to zero before each job.
			this.pageNumber++;

			// Only the first page of a job, or a page after an exhausted list, fetches a document
			// here; otherwise the document still printing continues.
			if (this.activeDocument == null)
			{
				this.NextDocument(ref sequential, ref hasMoreToPrint, ref cancel);
				e.Cancel |= cancel;
			}
			base.OnPrintPage (e);

			int height = 0;	// track how much height of this page has been utilized.
			if (this.activeDocument != null)
			{
				OnChainPrintingPage(System.EventArgs.Empty);
				newBounds = this.activeDocument.ChainPrintPage(e, e.MarginBounds);
				// An empty rectangle from the document means it gave no used area, so the full
				// margin bounds count as used.
				if (newBounds != System.Drawing.Rectangle.Empty)
				{
					marginBounds = newBounds;
				}
				height = marginBounds.Height;
				this.firstDocumentOnPage = false;
			}
			else
			{
				this.firstDocumentOnPage = true;
			}

			// The document finished on this page, so move on; if it reports more pages, the same
			// document continues next page.
			if (e.HasMorePages == false)
			{
				this.NextDocument(ref sequential, ref hasMoreToPrint, ref cancel);
				this.firstDocumentOnPage = false;
				if (hasMoreToPrint)
				{
					// Never clears HasMorePages here; that is already false when this branch runs.
					e.HasMorePages = hasMoreToPrint;
				}
				e.Cancel |= cancel;
				while (sequential && !e.Cancel)
				{
					if (this.flowDocuments)
					{
						// Space remains past the Gap, so the next document draws below the last
						// one, one Gap lower, in the unused height.
						if (height + this.Gap < e.MarginBounds.Height)
						{
							Rectangle bounds = new Rectangle(e.MarginBounds.Left,
											marginBounds.Bottom + this.Gap,
											e.MarginBounds.Width,
											e.MarginBounds.Height - height - this.Gap);
							height += this.Gap;
							// Cleared so the result reflects only this document's call.
							e.HasMorePages = false;
							OnChainPrintingPage(System.EventArgs.Empty);
							newBounds = this.activeDocument.ChainPrintPage(e, bounds);
							// As for the first document, an empty rectangle means all of bounds is used.
							marginBounds = newBounds != System.Drawing.Rectangle.Empty ? newBounds : bounds;
							height += marginBounds.Height;
							if (e.HasMorePages)
							{
								// The flowed document overflowed, so stop for this page and let it
								// continue on the next.
								sequential = false;
								continue;
							}

							this.NextDocument(ref sequential, ref hasMoreToPrint, ref cancel);
							e.HasMorePages = hasMoreToPrint;

							e.Cancel |= cancel;
							continue;
						}

						// No room left, so the new document starts on a fresh page.
						e.HasMorePages = true;
						sequential = false;
						continue;
					}

					// Without flowing, each document starts on its own page.
					e.HasMorePages = true;
					sequential = false;
					continue;
				}
			}

			/// Raise the OnPrintPageComplete event, passing the EventArgs object.
			OnPrintPageComplete(new PrintPageCompleteEventArgs(e));
		}

		/// <summary>
		/// This is raised before each page is about to be printed.
		/// </summary>
		protected override void OnQueryPageSettings(System.Drawing.Printing.QueryPageSettingsEventArgs e)
		{
			if (this.activeDocument != null)
			{
				// Lets the active document pick page settings before the page prints; with no
				// document the defaults are used.
				this.activeDocument.ChainQueryPageSettings(e);
			}

			base.OnQueryPageSettings (e);
		}
		#endregion
	}
}
