using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using BrariRen.Printing;
using BrariRen.Internals;
using BrariRen.Licensing;
using PrintPageCompleteEventHandler = BrariRen.Windows.Forms.PrintChainManager.PrintPageCompleteEventHandler;

namespace BrariRen.Windows.Forms
{
	#region PrintForm Class

	/// <summary>
	/// Represents a form designed specifically for printing.
	/// </summary>
	[ToolboxBitmap(typeof(PrintForm))]
	[ProvideProperty("VisibleWhilePrinting", typeof(Control))]
	[ProvideProperty("BackColorWhilePrinting", typeof(Control))]
	[LicenseProvider(typeof(PrintFormLicenseProvider))]
	public class PrintForm : PrintDocument, IExtenderProvider, IChainedDocument
	{

		#region Declarations

		private PreDrawEventHandler _preDrawEventHandler;
		private PostDrawEventHandler _postDrawEventHandler;
		private PrintPageCompleteEventHandler _printPageCompleteEventHandler;

		//Required designer variable.
		private System.ComponentModel.Container components = null;

		//Store license info
		private ELNEROLicense _license;

		//Store visible status
		private Hashtable _visibleWhilePrinting;
		//Store colors
		private Hashtable _colorsWhilePrinting;
		//Store this for compatibility with pre-2.0
		private Hashtable _useLegacyDefaults;

		private ContainerPrinter _printer;

		private Control _headerContainer;
		private Control _bodyContainer;
		private Control _footerContainer;

		private PageElement _autoFit;
		private PageElement _printBorders;

		private float _scale;
		private float _autoScaleFactor;
		private CenterStyle _centerStyle;

		#endregion

		#region Public Events

		/// <summary>
		/// Occurs before a control is printed.
		/// </summary>
		public event PreDrawEventHandler PreDraw
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_preDrawEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_preDrawEventHandler -= value;
			}
		}

		/// <summary>
		/// Occurs after a control is printed.
		/// </summary>
		public event PostDrawEventHandler PostDraw
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_postDrawEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_postDrawEventHandler -= value;
			}
		}

		/// <summary>
		/// Occurs when one page from a chained print job has been printed
		/// </summary>
		public event PrintPageCompleteEventHandler PrintPageComplete
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Combine and Remove run under the Synchronized lock, as the other events do, so
				// concurrent subscriptions are not lost.
				_printPageCompleteEventHandler = (PrintPageCompleteEventHandler)Delegate.Combine(_printPageCompleteEventHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_printPageCompleteEventHandler = (PrintPageCompleteEventHandler)Delegate.Remove(_printPageCompleteEventHandler, value);
			}
		}

		#endregion

		#region Public Properties

        /// <summary>
        /// Specifies whether and how often PrintForm should call Application.DoEvents to allow windows messages to be processed.
        /// </summary>
        [Description(@"Specifies whether and how often PrintForm should call Application.DoEvents to allow windows messages to be processed.")]
        [DefaultValue(0)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Category("Printing")]
        public int DoEventFrequency
        {
            get
            {
                return _printer.DoEventFrequency;
            }
            set
            {
                _printer.DoEventFrequency = value;
            }
        }

        /// <summary>
        /// Specifies whether PrintForm should ignore the flag PrintFlags.IgnoreVisibilityErrors and instruct IPrintMethodAdapters to attempt to print anyway for diagnostic purposes.
        /// </summary>
        [Description(@"Specifies whether PrintForm should ignore the flag PrintFlags.IgnoreVisibilityErrors and instruct IPrintMethodAdapters to attempt to print anyway for diagnostic purposes.")]
        [DefaultValue(false)]
        [Category("Printing")]
        public bool IgnoreVisibilityErrors
        {
            get
            {
                return _printer.IgnoreVisibilityErrors;
            }
            set
            {
                _printer.IgnoreVisibilityErrors = value;
            }
        }

		/// <summary>
		/// Specifies whether errors in printing a control are shown on the printout for diagnostic purposes.
		/// </summary>
		[Description("Specifies whether errors in printing a control are shown on the printout for diagnostic purposes.")]
		[DefaultValue(true)]
		[Category("Printing")]
		public bool ShowErrorsOnPrintout
		{
			get
			{
                return _printer.PrintMethods.ShowErrorsOnPrintout;
			}
			set
			{
                _printer.PrintMethods.ShowErrorsOnPrintout = value;
			}
		}

		/// <summary>
		/// Specifies the type of metafile used for internal assembly of the print contents.
		/// </summary>
		[Description("Specifies the type of metafile used for internal assembly of the print contents.")]
        [DefaultValue(EmfType.EmfOnly)]
		[Category("Printing")]
		public EmfType InternalEmfType
		{
			get
			{
                return _printer.PrintMethods.InternalEmfType;
            }
			set
			{
                _printer.PrintMethods.InternalEmfType = value;
			}
		}

		/// <summary>
		/// Specifies whether unsupported control errors are shown on the printout for diagnostic purposes.
		/// </summary>
		[Description("Specifies whether unsupported control errors are shown on the printout for diagnostic purposes.")]
		[DefaultValue(true)]
		[Category("Printing")]
		public bool ShowUnsupportedControlsOnPrintout
		{
			get
			{
                return _printer.PrintMethods.ShowUnsupportedControlsOnPrintout;
			}
			set
			{
                _printer.PrintMethods.ShowUnsupportedControlsOnPrintout = value;
			}
		}

		/// <summary>
		/// Specifies which control container to print as the header of the page.
		/// </summary>
		[Description("Specifies which control container to print as the header of the page.")]
		[Category("Printing")]
		[TypeConverter(typeof(ReferenceConverter))]
		[DefaultValue(null)]
		public Control HeaderContainer
		{
			get
			{
				return _headerContainer;
			}
			set
			{
				_headerContainer = value;
			}
		}

		/// <summary>
		/// Specifies which control container to print as the main body of the page.
		/// </summary>
		[Description("Specifies which control container to print as the main body of the page.")]
		[Category("Printing")]
		[TypeConverter(typeof(ReferenceConverter))]
		[DefaultValue(null)]
		public Control BodyContainer
		{
			get
			{
				return _bodyContainer;
			}
			set
			{
				_bodyContainer = value;
			}
		}

		/// <summary>
		/// Specifies which control container to print as the footer of the page.
		/// </summary>
		[Description("Specifies which control container to print as the footer of the page.")]
		[Category("Printing")]
		[TypeConverter(typeof(ReferenceConverter))]
		[DefaultValue(null)]
		public Control FooterContainer
		{
			get
			{
				return _footerContainer;
			}
			set
			{
				_footerContainer = value;
			}
		}

		/// <summary>
		/// Specifies whether page contents are automatically scaled to fit within page MarginBounds.
		/// </summary>
		[Description("Specifies whether page contents are automatically scaled to fit within page MarginBounds.")]
		[Category("Behavior")]
		[DefaultValue(PageElement.All)]
		public PageElement AutoFit
		{
			get
			{
				return _autoFit;
			}
			set
			{
				// Only values in the range None through All are accepted. A value outside it
				// throws InvalidEnumArgumentException.
				if ((int)value < (int)PageElement.None || (int)value > (int)PageElement.All) throw new InvalidEnumArgumentException("AutoFit", (int)value, typeof(PageElement));
				_autoFit = value;
			}
		}

		/// <summary>
		/// Specifies whether the non-client area (Titlebar etc for a Form, scrollbars for a scrollable region) are printed for the various page elements BodyContainer, HeaderContainer and FooterContainer.
		/// </summary>
		[Description("Specifies whether the non-client area (Titlebar etc for a Form, scrollbars for a scrollable region) are printed for the various page elements BodyContainer, HeaderContainer and FooterContainer.")]
		[Category("Behavior")]
		[DefaultValue(PageElement.None)]
		public PageElement PrintBorders
		{
			get
			{
				return _printBorders;
			}
			set
			{
				if ((int)value < (int)PageElement.None || (int)value > (int)PageElement.All) throw new InvalidEnumArgumentException("PrintBorders", (int)value, typeof(PageElement));
				_printBorders = value;
			}
		}

		/// <summary>
		/// The last scale factor which was calculated when printing.
		/// </summary>
		[Browsable(false)]
		public float AutoZoom
		{
			get
			{
				return _autoScaleFactor;
			}
		}

		/// <summary>
		/// The scale to zoom to when AutoFit is not enabled.
		/// </summary>
		[Description("The scale to zoom to when AutoFit is not enabled.")]
		[Category("Behavior")]
		[DefaultValue(1.0f)]
		public float ManualZoom
		{
			get
			{
				return _scale;
			}
			set
			{
				_scale = value;
			}
		}

		/// <summary>
		/// Indicates how the page contents are centered when printing.
		/// </summary>
		[Description("Indicates how the page contents are centered when printing.")]
		[Category("Behavior")]
		[DefaultValue(CenterStyle.Horizontal)]
		public CenterStyle CenterStyle
		{
			get
			{
				return _centerStyle;
			}
			set
			{
				// Only values in the range None through Both are accepted.
				if ((int)value < (int)CenterStyle.None || (int)value > (int)CenterStyle.Both) throw new InvalidEnumArgumentException("CenterStyle", (int)value, typeof(CenterStyle));
				_centerStyle = value;
			}
		}

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Creates an instance of PrintForm
		/// </summary>
		/// <param name="container"></param>
		public PrintForm(IContainer container)
			: base()
		{

			//License stuff
			_license = (ELNEROLicense)LicenseManager.Validate( typeof( PrintForm ), this );

			//Initialise private fields
			_visibleWhilePrinting = new Hashtable();
			_colorsWhilePrinting = new Hashtable();
			//Added for compatibility with pre-2.0
			_useLegacyDefaults = new Hashtable();

			_autoFit = PageElement.All;
			_printBorders = PageElement.None;
			_scale = 1.0f;
			_autoScaleFactor = 1.0f;
			_centerStyle = CenterStyle.Horizontal;

			// The component is added to the container before the internal printer object is built.
			// That object's callbacks refer to this instance's visibility and color lookups.
			if( container != null ) container.Add( this );

			InitializeComponent();

			// The callbacks turn the internal draw arguments into the public PreDraw and PostDraw
			// events. The OwnerDrawn value set by a handler is copied back so the default drawing
			// can be skipped.
			_printer = new ContainerPrinter(GetVisibleWhilePrinting, GetBackColorWhilePrinting,
				delegate( ContainerPrinter.PreDrawArgs e )
				{
					PreDrawEventArgs eventArgs = new PreDrawEventArgs(this, e.Control, e);
					if (_preDrawEventHandler != null) _preDrawEventHandler(this, eventArgs);
					e.OwnerDrawn = eventArgs.OwnerDrawn;
				},
				delegate( ContainerPrinter.PostDrawArgs e )
				{
					PostDrawEventArgs eventArgs = new PostDrawEventArgs(this, e.Control, e);
					if (_postDrawEventHandler != null) _postDrawEventHandler(this, eventArgs);
				});

		}

		/// <summary>
		/// Creates an instance of PrintForm
		/// </summary>
		public PrintForm()
			: this( null )
		{
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Raises the PrintPageComplete event.
		/// </summary>
		/// <param name="e">A PrintPageCompleteEventArgs that contains the event data.</param>
		protected virtual void OnPrintPageComplete(PrintPageCompleteEventArgs e)
		{
			if( _printPageCompleteEventHandler != null ) _printPageCompleteEventHandler(this, e);
		}

		#region IExtenderProvider Members
		/// <summary>
		/// Determines whether the this component (PrintForm) can extend the specified property.
		/// </summary>
		/// <param name="extendee"></param>
		/// <returns></returns>
		public bool CanExtend( object extendee )
		{
			bool canExtend = false;

			// Any Control can take the VisibleWhilePrinting and BackColorWhilePrinting extender
			// properties.
			if( extendee is Control )
			{
				canExtend = true;
			}

			return canExtend;
		}
		#endregion

		/// <summary>
		/// Gets a value indicating whether to use the legacy printing system for the specified control.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		[Obsolete()]
		public bool GetUseLegacyPrinting( Control control )
		{
			return false;
		}

		/// <summary>
		/// Sets a value indicating whether to use the legacy printing system for the specified control.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="useLegacy"></param>
		[Obsolete()]
		public void SetUseLegacyPrinting( Control control, bool useLegacy )
		{
		}

		/// <summary>
		/// Resets the default value for UseLegacyPrinting in a control
		/// </summary>
		/// <param name="control"></param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Obsolete()]
		public void ResetUseLegacyPrinting( Control control )
		{
		}

		/// <summary>
		/// Returns true if the UseLegacyPrinting property should be persisted.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		[Obsolete()]
		public bool ShouldSerializeUseLegacyPrinting( Control control )
		{
			return false;
		}

		/// <summary>
		/// Determines whether this control is visible when printing.
		/// </summary>
		[DefaultValue( true )]
		[Description( "Determines whether this control is visible when printing." )]
		public bool GetVisibleWhilePrinting( Control control )
		{

			bool visible = true;

			if( _visibleWhilePrinting.ContainsKey( control ) )
			{
				visible = (bool)_visibleWhilePrinting[control];
			}

			return visible;
		}

		/// <summary>
		/// Sets a value indicating whether this control is visible when printing.
		/// </summary>
		public void SetVisibleWhilePrinting( Control control, bool visible )
		{
			// Only hidden controls are stored. Setting a control back to visible removes it from
			// the table, and an absent key reads as visible.
			if( visible == false )
			{
				_visibleWhilePrinting[control] = visible;
			}
			else
			{
				_visibleWhilePrinting.Remove( control );
			}
		}

		/// <summary>
		/// Determines which background color is used for this control when printing.
		/// </summary>
		[Description( "Determines which background color is used for this control when printing." )]
		public Color GetBackColorWhilePrinting( Control control )
		{
			// Color.Empty means no print color has been set for this control.
			Color color = Color.Empty;

			if( _colorsWhilePrinting.ContainsKey( control ) )
			{
				color = (Color)_colorsWhilePrinting[control];
			}

			return color;
		}

		/// <summary>
		/// Sets a value indicating which background color is used for this control when printing.
		/// </summary>
		public void SetBackColorWhilePrinting( Control control, Color backColor )
		{
			// A color equal to the control's own BackColor is not stored, so ShouldSerialize stays
			// false and the designer does not persist a redundant value.
			if( control.BackColor != backColor )
			{
				_colorsWhilePrinting[control] = backColor;
			}
			else
			{
				_colorsWhilePrinting.Remove( control );
			}

		}

		/// <summary>
		/// Resets BackColorWhilePrinting to default for the specified control.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetBackColorWhilePrinting( Control control )
		{
			_colorsWhilePrinting.Remove( control );
		}

		/// <summary>
		/// Indicates whether BackColorWhilePrinting has been persisted for the specified control.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public bool ShouldSerializeBackColorWhilePrinting( Control control )
		{
			return _colorsWhilePrinting.ContainsKey( control );
		}

		/// <summary>
		/// Gets the IPrintMethodAdapter for the specified typr of IPrintMethodAdapter.
		/// </summary>
		/// <param name="printMethodType"></param>
		/// <returns></returns>
		public IPrintMethodAdapter GetPrintMethod(Type printMethodType)
		{
            return _printer.PrintMethods.GetPrintMethod(printMethodType);
		}

		/// <summary>
		/// Returns an IPrintMethodAdapter that is used to print the specified object.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public IPrintMethodAdapter GetPrintMethodForControl(Control control)
		{
            return _printer.PrintMethods.GetPrintMethodForControl(control);
		}

		/// <summary>
		/// Returns an IPrintMethodAdapter that is used to print the specified object.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public IPrintMethodAdapter GetPrintMethodForType(Type type)
		{
            return _printer.PrintMethods.GetPrintMethodForType(type);
		}

		/// <summary>
		/// Adds the specified IPrintMethodAdapter to this component.
		/// </summary>
		/// <param name="printMethodAdapter"></param>
		public void AddPrintMethod(IPrintMethodAdapter printMethodAdapter)
		{
            _printer.PrintMethods.AddPrintMethod(printMethodAdapter);
		}

		/// <summary>
		/// Removes the specified IPrintMethodAdapter from this component.
		/// </summary>
		/// <param name="printMethodAdapter"></param>
		public void RemovePrintMethod(IPrintMethodAdapter printMethodAdapter)
		{
            _printer.PrintMethods.RemovePrintMethod(printMethodAdapter);
		}

		/// <summary>
		/// Prints a single container control
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		/// <param name="control"></param>
		/// <param name="scale"></param>
		/// <param name="useInterpolation"></param>
		public void PrintControl(Graphics g, Rectangle rect, Control control, float scale, bool useInterpolation)
		{
			// The caller's clip and transforms are saved here and restored at the end. The
			// interpolation setting is also put back, so repeated calls do not build up state.
			GraphicsState state = g.Save();

			bool usedUseInterpolation = _printer.UseInterpolation;

			_printer.UseInterpolation = useInterpolation;

			float usedScale = scale;

			g.IntersectClip(rect);
			g.TranslateTransform(rect.Left, rect.Top);

			//Handle scrolling controls
			int usedWidth = control.Width;
			int usedHeight = control.Height;
			ScrollableControl scrollFormControl = control as ScrollableControl;
			if (_printBorders != PageElement.All
				&& _printBorders != PageElement.Body
				&& scrollFormControl != null
				&& scrollFormControl.AutoScroll == true)
			{
				// The scroll offset is applied before the scale transform, so it is scaled here, as
				// PrintElement does.
				g.TranslateTransform((int)(usedScale * -scrollFormControl.AutoScrollPosition.X), (int)(usedScale * -scrollFormControl.AutoScrollPosition.Y));
				usedWidth = scrollFormControl.DisplayRectangle.Width;
				usedHeight = scrollFormControl.DisplayRectangle.Height;
			}

			//Handle centring
			if (_centerStyle != CenterStyle.None)
			{
				int leftMargin = 0;
				int topMargin = 0;

				float usedControlWidth = usedScale * usedWidth;
				float usedControlHeight = usedScale * usedHeight;

				if (_centerStyle == CenterStyle.Both || _centerStyle == CenterStyle.Horizontal)
				{
					if (rect.Width > (int)usedControlWidth)
					{
						// The centring is based on rect and not on page margins. Content larger
						// than rect is left aligned and clipped.
						leftMargin = (int)((rect.Width - (int)usedControlWidth) / (float)2);
					}
				}

				if (_centerStyle == CenterStyle.Both || _centerStyle == CenterStyle.Vertical)
				{
					if (rect.Height > (int)usedControlHeight)
					{
						topMargin = (int)((rect.Height - (int)usedControlHeight) / (float)2);
					}
				}

				g.TranslateTransform(leftMargin, topMargin);
			}

			//Set scale transform
			g.ScaleTransform(
				usedScale,
				usedScale);

			bool usedPrintBorders = _printer.PrintBorders;
			_printer.PrintBorders = _printBorders == PageElement.All || _printBorders == PageElement.Body;
			_printer.PrintChildren(control, g);
			_printer.PrintBorders = usedPrintBorders;

			//Restore
			g.Restore(state);

			_printer.UseInterpolation = usedUseInterpolation;
		}

		/// <summary>
		/// Prints a single container control
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		/// <param name="control"></param>
		/// <param name="scale"></param>
		public void PrintControl(Graphics g, Rectangle rect, Control control, float scale)
		{
			PrintControl(g, rect, control, scale, true);
		}

		/// <summary>
		/// DEPRECATED - do not use.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		[Obsolete()]
		public bool SetDefaultUseLegacy(Control control)
		{
			return false;
		}

		private enum PageElementTypes
		{
			Header = 1,
			Body = 2,
			Footer = 3,
		}

		private void PrintElement
			(
			Control control, 
			PageElementTypes elementType,
			PrintPageEventArgs e, 
			PageElement printBorders, 
			PageElement scrollable, 
			CenterStyle centerStyle, 
			Rectangle drawRectangle)
		{

			GraphicsState state = e.Graphics.Save();

			e.Graphics.SetClip(drawRectangle);
			e.Graphics.TranslateTransform(drawRectangle.Left, drawRectangle.Top);

			//Handle scrolling controls
			int usedWidth = control.Width;
			int usedHeight = control.Height;
			float scale = 1;

			// The body is scaled whenever AutoFit is anything but None. The header and footer
			// follow the auto factor only when AutoFit is All, and otherwise use ManualZoom.
			if (elementType == PageElementTypes.Body)
			{
				if (_autoFit != PageElement.None)
				{
					scale = _autoScaleFactor;
				}
				else
				{
					scale = _scale;
				}
			}
			else
			{
				if (_autoFit == PageElement.All)
				{
					scale = _autoScaleFactor;
				}
				else
				{
					scale = _scale;
				}
			}

			ScrollableControl scrollFormControl = control as ScrollableControl;
			// Borders are left out here, and the drawing is shifted by the scaled scroll offset so
			// that the scrolled-off content lands at the origin.
			if (_printBorders != printBorders
				&& _printBorders != scrollable
				&& scrollFormControl != null
				&& scrollFormControl.AutoScroll == true)
			{

				int xTranslate = (int)(scale * (-scrollFormControl.AutoScrollPosition.X));
				int yTranslate = (int)(scale * (-scrollFormControl.AutoScrollPosition.Y));

				e.Graphics.TranslateTransform(xTranslate, yTranslate);
				usedWidth = scrollFormControl.DisplayRectangle.Width;
				usedHeight = scrollFormControl.DisplayRectangle.Height;

				// When the display area starts at the control's origin, the screen offset between
				// the control's outer location and its client area measures the border. Shifting
				// back by that amount hides the border and title bar.
				Point borderCompensate = new Point(0, 0);
				if (control.Parent != null)
				{
					if (control.DisplayRectangle.Location == new Point(0, 0))
					{
						Point controlLocation = control.Parent.PointToScreen(control.Location);
						Point displayLocation = control.PointToScreen(control.DisplayRectangle.Location);

						borderCompensate.X = (int)(scale * (displayLocation.X - controlLocation.X));
						borderCompensate.Y = (int)(scale * (displayLocation.Y - controlLocation.Y));
					}
				}

				e.Graphics.TranslateTransform(-borderCompensate.X, -borderCompensate.Y);

			}
			else
			{
				// For a control that is not scrolling, the client size is used so borders are not
				// counted in the centring.
				if (_printBorders != printBorders && _printBorders != scrollable)
				{
					usedWidth = control.ClientRectangle.Width;
					usedHeight = control.ClientRectangle.Height;

					Point borderCompensate = new Point(0, 0);
					if (control.Parent != null)
					{
						if (control.DisplayRectangle.Location == new Point(0, 0))
						{
							Point controlLocation = control.Parent.PointToScreen(control.Location);
							Point displayLocation = control.PointToScreen(control.DisplayRectangle.Location);

							borderCompensate.X = (int)(scale * (displayLocation.X - controlLocation.X));
							borderCompensate.Y = (int)(scale * (displayLocation.Y - controlLocation.Y));
						}
					}

					e.Graphics.TranslateTransform(-borderCompensate.X, -borderCompensate.Y);
				}
			}

			//Handle centring
			if (elementType == PageElementTypes.Body)
			{
				if (centerStyle != CenterStyle.None)
				{
					int leftMargin = 0;
					int topMargin = 0;

					float usedControlWidth = scale * usedWidth;
					float usedControlHeight = scale * usedHeight;

					if (centerStyle == CenterStyle.Both || centerStyle == CenterStyle.Horizontal)
					{
						if (e.MarginBounds.Width > (int)usedControlWidth)
						{
							// Centring uses whole units. For example, a margin width of 800 with
							// content of 1000 at scale 0.5 (500) gives a left offset of 150.
							// Content wider than the margins is not shifted.
							leftMargin = (int)((e.MarginBounds.Width - (int)usedControlWidth) / (float)2);
						}
					}

					if (centerStyle == CenterStyle.Both || centerStyle == CenterStyle.Vertical)
					{
						if (e.MarginBounds.Height > (int)usedControlHeight)
						{
							topMargin = (int)((e.MarginBounds.Height - (int)usedControlHeight) / (float)2);
						}
					}

					e.Graphics.TranslateTransform(leftMargin, topMargin);
				}
			}
			else if (elementType == PageElementTypes.Header)
			{
				// A header shorter than its band is pushed down to sit just above the top margin,
				// leaving a one unit gap.
				if (Round(usedHeight * scale) < drawRectangle.Height)
				{
					e.Graphics.TranslateTransform(0, drawRectangle.Height - Round(usedHeight * scale) - 1);
				}
			}


			//Set scale transform
			e.Graphics.ScaleTransform(
				scale,
				scale);

			// The shared flag is set only for this element and then put back, so settings from one
			// element do not leak into the next.
			bool usedPrintBorders = _printer.PrintBorders;
			_printer.PrintBorders = _printBorders == printBorders || _printBorders == scrollable;
			_printer.PrintChildren(control, e);
			_printer.PrintBorders = usedPrintBorders;

			//Restore
			e.Graphics.Restore(state);

			state = e.Graphics.Save();

		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The license is released only on an explicit Dispose and is set to null so a second
			// call does nothing.
			if (disposing && _license != null)
			{
				_license.Dispose();
				_license = null;
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Handles printing
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			// The base call raises PrintPage to user handlers before the form contents are drawn,
			// and the whole margin area is offered to this one document.
			base.OnPrintPage(e);

			ChainPrintPage(e, e.MarginBounds);
		}

		#endregion

		#region IChainedDocument Members

		public void ChainBeginPrint(PrintChainManager printChainManager, PrintEventArgs e)
		{
			// A chained document takes its print controller and printer settings from the manager,
			// so every part of the job goes to the same printer.
			if (printChainManager == null) throw new ArgumentNullException("printChainManager", "Reference to calling PrintChainManager must be passed when calling IChainedDocument.ChainBeginPrint.");

			//Set print controller
			this.PrintController = printChainManager.PrintController;
			this.PrinterSettings = printChainManager.PrinterSettings;

			//raise OnBeginPrint event
			this.OnBeginPrint(e);
		}

		/// <summary>
		/// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		private static int Round(float x)
		{
			return (int)System.Math.Round(x);
		}

		public Rectangle ChainPrintPage(PrintPageEventArgs e, Rectangle pageMargins)
		{

			bool scalePage = this.AutoFit != PageElement.None;
			bool verticalCentring = (this.CenterStyle == CenterStyle.Both || this.CenterStyle == CenterStyle.Vertical);

			// An empty margin area would make the scale ratios zero or infinite. The page is
			// cancelled before the exception is thrown.
			if (e.MarginBounds.Width <= 0 || e.MarginBounds.Height <= 0)
			{
				e.Cancel = true;
				throw new ArgumentOutOfRangeException("MarginBounds", "PrintPageEventArgs.MarginBounds cannot have zero width or height.");
			}

			Rectangle usedMarginBounds = e.MarginBounds;
			int usedHeight = this.BodyContainer != null ? this.BodyContainer.Height : 0;

			bool prepareAndPrint = false;

			//Run through the auto-zoom routine
			float autoZoom = this.ManualZoom;
			float defaultScaleFactorW = 1;
			float defaultScaleFactorH = 1;

			Control bdy = null;

			if (_bodyContainer != null) bdy = _bodyContainer;

			//if this component has a container
			if (bdy != null)
			{
				if (this._printBorders == PageElement.All || _printBorders == PageElement.Body)
				{
					// With PrintBorders covering the body, the fit is measured on the outer
					// Bounds, so borders and title bar are counted in the size to fit.
					defaultScaleFactorW = (float)pageMargins.Width / (float)bdy.Bounds.Width;
					defaultScaleFactorH = (float)pageMargins.Height / (float)bdy.Bounds.Height;
					usedHeight = bdy.Bounds.Height;
				}
				else
				{
					ScrollableControl scrollFormControl = bdy as ScrollableControl;
					if (scrollFormControl != null && scrollFormControl.AutoScroll)
					{
						// For an auto-scrolling body without borders, the full scrollable
						// DisplayRectangle is fitted, not just the visible part. Otherwise the
						// contents past the scroll position would fall outside the page.
						defaultScaleFactorW = (float)pageMargins.Width / (float)scrollFormControl.DisplayRectangle.Width;
						defaultScaleFactorH = (float)pageMargins.Height / (float)scrollFormControl.DisplayRectangle.Height;
						usedHeight = scrollFormControl.DisplayRectangle.Height;
					}
					else
					{
						defaultScaleFactorW = (float)pageMargins.Width / (float)bdy.ClientRectangle.Width;
						defaultScaleFactorH = (float)pageMargins.Height / (float)bdy.ClientRectangle.Height;
						usedHeight = bdy.ClientRectangle.Height;
					}
				}
			}

			if (scalePage)
			{
				if (bdy != null)
				{
					// The smaller ratio keeps the aspect ratio and fits both ways. For example,
					// margins of 700x1000 and a body of 1400x1000 give 0.5 and 1.0, so 0.5 is used
					// and a 1000 tall body prints 500 high.
					autoZoom = System.Math.Min(defaultScaleFactorW, defaultScaleFactorH);
					// usedHeight becomes the printed height in page units. The branches below
					// compare it with the margin height.
					usedHeight = Round(usedHeight * autoZoom);
				}

				// Without a body, autoZoom stays at ManualZoom, and that value is stored as the
				// auto factor the header and footer use.
				_autoScaleFactor = autoZoom;
			}
			else
			{
				// When AutoFit is None, the auto factor is reset to 1, so AutoZoom does not report
				// a stale value from an earlier page.
				_autoScaleFactor = 1;
				usedHeight = Round(usedHeight * _scale);
			}

			// This chooses whether this page is printed now or is only given a margin area. Each
			// branch that prints shrinks the returned height to the content when there is no
			// vertical centring, so a chained caller can place the next document under it.
			if (scalePage)
			{
				//The control has been scaled
				prepareAndPrint = true;
				usedMarginBounds = pageMargins;
				if (!verticalCentring) usedMarginBounds.Height = usedHeight;
			}
			else if (!scalePage && pageMargins == e.MarginBounds)
			{
				//We haven't scaled the control, so set print flag to start printing
				prepareAndPrint = true;
				usedMarginBounds = pageMargins;
				if (!verticalCentring && usedHeight < usedMarginBounds.Height) usedMarginBounds.Height = usedHeight;
			}
			else if (!scalePage
				&& pageMargins.Height < e.MarginBounds.Height
				&& usedHeight <= pageMargins.Height)
			{
				prepareAndPrint = true;
				usedMarginBounds = pageMargins;
				if (!verticalCentring) usedMarginBounds.Height = usedHeight;
			}
			else
			{
				// The content does not fit in the remaining space. Nothing is drawn and
				// HasMorePages is set, so it is printed on the next page.
				prepareAndPrint = false;
				usedMarginBounds = pageMargins;
			}

			//Print page...
			if (prepareAndPrint)
			{

				e.Graphics.Save();

				if (_headerContainer != null)
				{
					//Print header

					Rectangle headerRectangle = new Rectangle(
						e.MarginBounds.Left,
						0,
						e.MarginBounds.Width,
						e.MarginBounds.Top - 1);
					// The header and footer use PageElement.All for both border flags. Their
					// borders print only when PrintBorders is All, while the body also accepts
					// Body.
					PrintElement(_headerContainer, PageElementTypes.Header, e, PageElement.All, PageElement.All, CenterStyle.None, headerRectangle);
				}

				if (_bodyContainer != null)
				{
					//Print main body of page
					PrintElement(_bodyContainer, PageElementTypes.Body, e, PageElement.All, PageElement.Body, _centerStyle, pageMargins);
				}

				if (_footerContainer != null)
				{
					//Print footer
					Rectangle footerRectangle = new Rectangle(
						e.MarginBounds.Left,
						e.MarginBounds.Bottom + 1,
						e.MarginBounds.Width,
						e.PageBounds.Bottom);
					PrintElement(_footerContainer, PageElementTypes.Footer, e, PageElement.All, PageElement.All, CenterStyle.None, footerRectangle);
				}

				// This check runs after drawing, so a form with no containers set fails only when
				// a page is printed, not when it is configured.
				if (_headerContainer == null && _bodyContainer == null && _footerContainer == null)
				{
					throw new InvalidOperationException(String.Format("At least one of HeaderContainer, BodyContainer or FooterContainer property of {0} must be set.", this.ToString()));
				}

			}
			else
			{
				e.HasMorePages = true;
			}

			// This is raised whether or not the page was drawn, so chain listeners also see the
			// deferred case.
			OnPrintPageComplete(new Printing.PrintPageCompleteEventArgs(e));

			// These are the bounds this document took on the page, which is the caller's
			// pageMargins with the height possibly reduced to the content.
			return usedMarginBounds;

		}

		public void ChainEndPrint(PrintEventArgs e)
		{
			this.OnEndPrint(e);
		}

		public void ChainQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			this.OnQueryPageSettings(e);
		}

		#endregion

	}

	#endregion

}
