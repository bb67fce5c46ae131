using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace BrariRen.Printing
{
    /// <summary>
    /// Internal class used to hold basic print adapter information and provide printing routines.
    /// </summary>
    class PrintMethodManager : IDisposable
    {

        #region Constructor

        /// <summary>
        /// Adapters are registered and indexed during construction, so lookups work as soon as the
        /// manager exists. EmfOnly is the default format for every metafile this class records.
        /// </summary>
        public PrintMethodManager()
        {
            
            InternalEmfType = System.Drawing.Imaging.EmfType.EmfOnly;
            mf = null;
            inputColor = Color.Empty;
            // Registration runs with automatic reindexing off, so this one call builds all three
            // lookup tables once after the built-in adapters are in place.
            InitializeAdapters();
            UpdatePrintMethodAdapters();

        }
        #endregion

        #region Properties
        /// <summary>
        /// Every metafile created by PrintViaMF, PrintToMF and the user print callbacks uses this
        /// format, so a change here affects all of them.
        /// </summary>
        public  EmfType InternalEmfType
        {
            get { return emfType; }
            set { emfType = value; }
        }


        /// <summary>
        /// Print method for handling unsupported controls
        /// </summary>
        private PrintMethodNone PrintMethodNone
        {
            // Created lazily and then reused, so InitializeAdapters and
            // ShowUnsupportedControlsOnPrintout always work on the same instance.
            get
            {
                if (printMethodNone == null)
                {
                    printMethodNone = new PrintMethodNone(true);
                }
                return printMethodNone;
            }
        }
        /// <summary>
        /// Gets or sets if errors and exceptions will be displayed in the final printout
        /// </summary>
        public  bool ShowErrorsOnPrintout
        {
            // The backing field is static, so setting this on one manager changes error output for
            // every manager in the process.
            get { return showErrorsOnPrintout; }
            set {  showErrorsOnPrintout = value; }
        }
        /// <summary>
        /// Gets or sets if unsupported controls will be displayed in the final printout
        /// </summary>
        public  bool ShowUnsupportedControlsOnPrintout
        {
            // This forwards to the shared PrintMethodNone instance, so the setting travels with
            // that adapter rather than with this manager.
            get
            {
                return PrintMethodNone.ShowErrorMessageOnPrintout;
            }
            set
            {
                PrintMethodNone.ShowErrorMessageOnPrintout = value;
            }
        }

        #endregion

        #region Methods for printing by converting control to a metafile

        #region PrintViaMF
        //----------------------------------------------------------------
        //  Method to print by converting a control into a metafile first.
        //  This method overcomes some limitations of printing controls
        //  by ensuring a vector metafile image of the control is created
        //  before printing.  In most cases this is not necessary however some
        //  components do not support the current international scale and produce
        //  poor or no output when doing so.

        /// <summary>
        /// Prints the specified control by converting it to a metafile first
        /// </summary>
        /// <param name="g">Graphics object to form the final print rendering in</param>
        /// <param name="c">Control to print</param>
        /// <param name="bounds">Drawing area to restrict rendering within</param>
        /// <param name="e">True if the control should be printed even when not visible</param>
        //****************************************************************
        public  bool PrintViaMF(Graphics g, Control c, Rectangle bounds, bool e, IPrintMethodAdapter printMethodAdapter, PrintFlags printFlags)
        {
            // This stays false unless the adapter returned without throwing; only then is the
            // recorded metafile drawn onto the target.
            bool printMethodApplied = false;
            IntPtr hdc = System.IntPtr.Zero;
            Graphics tempg = null;
            Metafile m = null;
            Graphics cGraphics = null;

            try
            {
                // The metafile takes its reference device from the control's own screen context,
                // so resolution and scale match what the control renders on screen.
                cGraphics = c.CreateGraphics();
                hdc = cGraphics.GetHdc();

                if (hdc != System.IntPtr.Zero)
                {
                    // Work around for the metafile border being clipped by the 
                    // size of the bounds.
                    Rectangle bounds2 = bounds;
                    // The frame is one pixel wider and taller than the bounds so the right and
                    // bottom border lines are not cut off. For bounds of 100x50 the metafile frame
                    // is 101x51.
                    bounds2.Width += 1;
                    bounds2.Height += 1;

                    m = new Metafile(hdc, bounds2, MetafileFrameUnit.Pixel, emfType);
                    tempg = System.Drawing.Graphics.FromImage(m);

                    if (hdc != System.IntPtr.Zero)
                    {
                        // The handle is released before the adapter draws, because the adapter may
                        // need the control's Graphics while the handle is held. The handle is
                        // zeroed afterwards so the finally block does not release it a second
                        // time.
                        cGraphics.ReleaseHdc(hdc);
                    }
                    hdc = System.IntPtr.Zero;

                    // The adapter draws into the metafile recorder, not into the final Graphics.
                    // Its output reaches the printout only through the DrawImage call below.
                    printMethodAdapter.Print(tempg, c, bounds, printFlags);
                    printMethodApplied = true;
                }
                else
                {
                    // A zero handle is turned into an exception so it is reported through the same
                    // error drawing path as any other failure.
                    throw new System.NullReferenceException("Failed to GetHdc from Control Graphics");
                }
            }
            catch (InvokeRequiredException ei)
            {
                // Each known failure type gets its own localized message. The method name is
                // passed as a format argument, so the same resource string serves every caller.
                string sError = string.Format(PrintResources.GetString("InvokeRequiredExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlNotCreatedException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNotCreatedExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (InvalidTypeException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvalidTypeExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisibilityException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisibilityExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlNonVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNonVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            finally
            {
                // The recording Graphics must be disposed before the metafile is replayed, because
                // the metafile is not complete until its recording context is closed.
                if (tempg != null) tempg.Dispose();
                if (hdc != System.IntPtr.Zero) cGraphics.ReleaseHdc(hdc);
                if (cGraphics != null) cGraphics.Dispose();
            }
            try
            {
                // The replay runs in its own try block, so a failure while drawing the image is
                // reported separately from a failure while recording.
                if (m != null)
                {
                    if (printMethodApplied)
                    {
                        g.DrawImage(m, bounds);
                    }
                    // The metafile is disposed even when recording failed, so a partial recording
                    // is never drawn and never kept.
                    m.Dispose();
                }
                else if (e || c.Visible)
                {
                    // Draw the "missing metafile" icon and message
                    if (ShowErrorsOnPrintout)
                    {
                        DrawErrorMessage(g, c, "Error in PrintViaMF", "No metafile to render");
                    }
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "PrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }

            // This returns true only if the adapter finished. A failure during the final DrawImage
            // does not change the result.
            return printMethodApplied;

        }


        #endregion

        #endregion

        #region Methods for managing and using print method adapters

        /// <summary>
        /// Adds a print method adapter to the PrintForm
        /// </summary>
        /// <param name="adapter">Instance to a class that implements the IPrintMethodAdapter interface</param>
        public  void AddPrintMethod(IPrintMethodAdapter printMethodAdapter)
        {
            // The adapter is appended to the list, so lookups of equal priority find earlier
            // registrations first.
            printMethodAdapters.Add(printMethodAdapter);
            Subscribe(printMethodAdapter);
            // While InitializeAdapters is registering in bulk, this flag is false and reindexing
            // is skipped until the end.
            if (updatePrintMethodAdapters)
            {
                UpdatePrintMethodAdapters();
            }
        }
        /// <summary>
        /// Removes a print method adapter from the PrintForm
        /// </summary>
        /// <param name="adapter">Instance to a class that implements the IPrintMethodAdapter interface</param>
        public  void RemovePrintMethod(IPrintMethodAdapter printMethodAdapter)
        {
            printMethodAdapters.Remove(printMethodAdapter);
            UnSubscribe(printMethodAdapter);
            // Removal always reindexes, regardless of the bulk-update flag, so stale entries of
            // the removed adapter are dropped from the lookup tables.
            UpdatePrintMethodAdapters();
        }
        /// <summary>
        /// Returns a print method adapter that supports the specific control
        /// </summary>
        /// <param name="control">The control to locate an adapter for</param>
        /// <returns>An IPrintMethodAdapter or null if not supported</returns>
        public IPrintMethodAdapter GetPrintMethodForControl(Control control)
        {
            Type type = control.GetType();
            return GetPrintMethodForType(type);
        }

        public IPrintMethodAdapter GetPrintMethod(Type printMethodType)
        {
            foreach (IPrintMethodAdapter printMethodAdapter in printMethodAdapters)
            {
                if (printMethodAdapter.GetType() == printMethodType)
                {
                    return printMethodAdapter;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns a print method adapter that supports the specific type
        /// </summary>
        /// <param name="type">The type to locate an adapter for</param>
        /// <returns>An IPrintMethodAdapter or null if not supported</returns>
        public IPrintMethodAdapter GetPrintMethodForType(Type type)
        {   
            // Lookup order is: exact-type cache, then interfaces, then base classes. Each
            // successful lookup is cached under the type that matched.
            IPrintMethodAdapter printMethodAdapter = null;

            // 1) Attempt to find a directly matching type
            // Reason: if it is in our dictionary of supported controls we can print it without special treatment.
            printMethodAdapter = GetDirectPrintMethodForType(type);
            if (printMethodAdapter != null)
            {
                return printMethodAdapter;
            }

            // 2) Attempt to find a matching interface
            Type[] interfaces = type.GetInterfaces();
            foreach (Type interfaceType in interfaces)
            {
                // Interface match
                printMethodAdapter = GetPrintMethodForInterface(interfaceType);
                if (printMethodAdapter != null)
                {
                    AddPrintMethodForType(type, printMethodAdapter);
                    return printMethodAdapter;
                }
            }

            // 3) Attempt to find a matching base type
            // Reason: if any of the base types are supported un-extended controls, we can print the derived
            //         type without special treatment
            printMethodAdapter = GetPrintMethodForBaseType(type);
            // This walks up the hierarchy until an adapter is found or the root is passed.
            // PrintMethodNone registers System.Object, so every class type eventually resolves to
            // an adapter.
            while (printMethodAdapter == null && type != null)
            {
                type = type.BaseType;
                printMethodAdapter = GetPrintMethodForBaseType(type);
            }
            if (printMethodAdapter != null)
            {
                // The cache key is the ancestor type that matched, not the type that was
                // requested. Lookups for the derived type therefore keep walking the hierarchy
                // each time.
                AddPrintMethodForType(type, printMethodAdapter);
            }

            return printMethodAdapter;
        }
        /// <summary>
        /// Returns true if the specific printMethodAdapter requires print children when printing.
        /// </summary>
        /// <param name="printMethodAdapter">The print method to check.</param>
        /// <param name="control">The control to be printed.</param>
        /// <returns>True if print children is required.</returns>
        public bool RequiresPrintChildren(IPrintMethodAdapter printMethodAdapter, Control control)
        {
            PrintMethodOptions options = printMethodAdapter.GetSupportedOptionsForType(control.GetType());
            // The option must be present in full; a partial overlap of bits does not count.
            return ((options & PrintMethodOptions.RequiresPrintChildren) == PrintMethodOptions.RequiresPrintChildren);
        }
        /// <summary>
        /// Returns true if the specific printMethodAdapter requires container callback when printing.
        /// </summary>
        /// <param name="printMethodAdapter">The print method to check.</param>
        /// <param name="control">The control to be printed.</param>
        /// <returns>True if container callback is required.</returns>
        public bool RequiresContainerPrintCallback(IPrintMethodAdapter printMethodAdapter, Control control)
        {
            PrintMethodOptions options = printMethodAdapter.GetSupportedOptionsForType(control.GetType());
            // A container callback applies only when the adapter supports container callbacks and
            // does not also support user printing. User printing takes precedence.
            return ((options & PrintMethodOptions.SupportsContainerPrintCallback) > 0 && (options & PrintMethodOptions.SupportsUserPrint) <= 0);

        }
        #endregion


        #region Methods for printing without metafiles

        /// <summary>
        /// Attempt to print the specified control using specified print method, or by control type. 
        /// </summary>
        /// <param name="c">Printable component</param>
        /// <param name="g">Graphics to print rendering to</param>
        /// <param name="printMethodAdapter">Print method to use</param>
        public  void PrintDirect(Control c, Graphics g, IPrintMethodAdapter printMethodAdapter, PrintFlags printFlags)
        {
            try
            {
                // Drawing always starts at the origin with the control's own size, so the caller
                // must translate the Graphics to the control's position first.
                printMethodAdapter.Print(g, c, new Rectangle(Point.Empty, c.Size), printFlags);
            }
            catch (Exception ei)
            {
                // Errors are swallowed and shown only on the printout, so a single failing control
                // does not stop the rest of the page.
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, "Exception in PrintDirect", (ei).ToString());
                }
            }
            finally
            {
            }
        }
        #endregion

        #region Methods for rendering unsupported controls
        public static void DrawErrorMessage(Graphics g, Control c, string type, string message)
        {
            // A control with zero or negative size has no area to draw a warning in, so the method
            // returns without drawing anything.
            if (c.Height <= 0 || c.Width <= 0)
            {
                return;
            }
            GraphicsContainer container = null;
            Font f = null;
            Pen p = null;
            Bitmap b = null;

            try
            {
                // A graphics container confines the clip change to this method. EndContainer
                // restores the caller's clip and transform.
                container = g.BeginContainer();
                Rectangle r = new Rectangle(Point.Empty, c.Size);
                // Clipping to the control's rectangle keeps the warning text from spilling into
                // neighbouring controls.
                g.SetClip(r);
                // The rectangle is shrunk by one pixel on each side so the outline drawn later
                // stays inside the clip. For a 100x40 control the outline is drawn at (1,1) with
                // size 98x38.
                r.Inflate(-1, -1);

                // Print the "Missing Metfile" image and information
                f = new Font("Arial", 6.0f);
                b = System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Exclamation.Handle);
                // Black pixels in the icon bitmap are treated as the transparent colour.
                b.MakeTransparent(Color.FromArgb(0, 0, 0));
                int offset = 2;
                int iconHeight = 16;
                int iconWidth = 16;
                g.DrawImage(b, new Rectangle(offset, offset, iconWidth, iconHeight));
                // The header band is the icon height plus padding above and below: 16 + 2*2 = 20
                // pixels.
                int alertMessageHeight = iconHeight + (2 * offset);
                // The header text sits to the right of the icon. For r.Width of 98 this gives 98 -
                // (16 + 4) = 78 pixels.
                int alertMessageWidth = r.Width - (iconWidth + (2 * offset));

                string alertMessage = string.Format(PrintResources.GetString("PrintMessageFormatString"), c.Name);
                // The text starts at x = 20, just past the icon and its padding. It is then
                // shifted and shrunk by one pixel so it does not touch the outline.
                Rectangle tr = new Rectangle(new Point(iconWidth + (2 * offset), 0), new Size(alertMessageWidth, alertMessageHeight));
                tr.Offset(1, 1);
                tr.Height -= 1;
                tr.Width -= 1;

                // The detail area fills everything below the header band.
                Rectangle tr2 = new Rectangle(new Point(0, tr.Height), new Size(r.Width, r.Height - tr.Height));
                tr2.Offset(1, 1);
                tr2.Height -= 1;
                tr2.Width -= 1;

                // This pen is set up but the outline below is drawn with Pens.Black.
                p = new Pen(Brushes.Black, 1.5f);
                p.Alignment = PenAlignment.Inset;
                g.DrawRectangle(Pens.Black, r);
                g.DrawString(alertMessage + type, f, Brushes.Black, tr);
                // A separator line is drawn between the header and the details, at the header
                // height.
                g.DrawLine(Pens.Black, r.X, alertMessageHeight, r.Width, alertMessageHeight);
                g.DrawString(message, f, Brushes.Black, tr2);

            }
            catch (Exception)
            {
            }
            finally
            {
                // The container is ended before the disposals, so the caller's Graphics state is
                // restored even when drawing failed.
                if (container != null) g.EndContainer(container);
                if (f != null) f.Dispose();
                if (p != null) p.Dispose();
                if (b != null) b.Dispose();
            }
        }
        #endregion

        #region Methods for saving metafiles
        /// <summary>
        /// Saves the specified control as a metafile
        /// </summary>
        /// <param name="c">Control to print</param>
        /// <param name="printMethodAdapter">Print method to use</param>
        /// <param name="bounds">Drawing area to restrict rendering within</param>
        /// <param name="printFlags">Flags passed to the print method</param>
        /// <param name="filename">Path and filename of the metafile to save</param>
        //****************************************************************
        public  bool PrintToMF(Control c, IPrintMethodAdapter printMethodAdapter, Rectangle bounds, PrintFlags printFlags, string filename)
        {
            // This mirrors PrintViaMF, except that the recording is written to a file and is never
            // drawn onto a page.
            bool printMethodApplied = false;
            IntPtr hdc = System.IntPtr.Zero;
            Graphics tempg = null;
            Metafile m = null;
            Graphics cGraphics = null;

            try
            {
                // Work around for the metafile border being clipped by the 
                // size of the bounds.
                cGraphics = c.CreateGraphics();
                hdc = cGraphics.GetHdc();

                if (hdc != System.IntPtr.Zero)
                {

                    Rectangle bounds2 = bounds;
                    bounds2.Width += 1;
                    bounds2.Height += 1;

                    // The file is created when the metafile is constructed. Its content is
                    // completed only when tempg and m are disposed in the finally block.
                    m = new Metafile(filename, hdc, bounds2, MetafileFrameUnit.Pixel, emfType);
                    tempg = System.Drawing.Graphics.FromImage(m);

                    if (hdc != System.IntPtr.Zero)
                    {
                        cGraphics.ReleaseHdc(hdc);
                    }
                    hdc = System.IntPtr.Zero;

                    // Controls don't support prints when Height < 0 or Width < 0
                    if (c.Height >= 0 && c.Width >= 0)
                    {
                        printMethodAdapter.Print(tempg, c, bounds, printFlags);
                    }
                    printMethodApplied = true;
                }
                else
                {
                    throw new System.NullReferenceException("Failed to GetHdc from Control Graphics");
                }
            }
            catch (InvokeRequiredException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvokeRequiredExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    // Errors are drawn into the metafile being saved. If the failure happened
                    // before tempg existed, tempg is null at this point.
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            catch (ControlNotCreatedException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNotCreatedExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            catch (InvalidTypeException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvalidTypeExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisibilityException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisibilityExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            catch (ControlNonVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNonVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "SaveMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(tempg, c, sError, (ei).ToString());
                }
            }
            finally
            {
                if (tempg != null) tempg.Dispose();
                // The metafile is disposed here, which flushes the file; PrintToMF never replays
                // it.
                if (m != null) m.Dispose();
                if (hdc != System.IntPtr.Zero) cGraphics.ReleaseHdc(hdc);
                if (cGraphics != null) cGraphics.Dispose();
            }

            return printMethodApplied;

        }
        #endregion

        #region Methods for decoding flags for debug
        /// <summary>
        /// Convert a set of flags to a readable string.  Intended for debug messages
        /// </summary>
        /// <param name="printFlags"></param>
        /// <returns></returns>
        internal static string FlagsToString(IntPtr printFlags)
        {
            string result = string.Empty;
            int flags = printFlags.ToInt32();
            // Each flag is tested on its own, and the names are joined with trailing spaces. No
            // matching flags gives an empty string.
            if ((flags & (int)PrintFlags.PRF_CHECKVISIBLE) > 0)
            {
                result += "PRF_CHECKVISIBLE ";
            }
            if ((flags & (int)PrintFlags.PRF_CHILDREN) > 0)
            {
                result += "PRF_CHILDREN ";
            }
            if ((flags & (int)PrintFlags.PRF_CLIENT) > 0)
            {
                result += "PRF_CLIENT ";
            }
            if ((flags & (int)PrintFlags.PRF_ERASEBKGND) > 0)
            {
                result += "PRF_ERASEBKGND ";
            }
            if ((flags & (int)PrintFlags.PRF_NONCLIENT) > 0)
            {
                result += "PRF_NONCLIENT ";
            }
            if ((flags & (int)PrintFlags.PRF_OWNED) > 0)
            {
                result += "PRF_OWNED ";
            }
            return result;
        }
        /// <summary>
        /// Convert a set of flags to a readable string.  Intended for debug messages
        /// </summary>
        /// <param name="printFlags"></param>
        /// <returns></returns>
        internal static string FlagsToString(PrintFlags flags)
        {
            string result = string.Empty;
            // A zero-valued enum member never satisfies the test, so it never appears in the
            // result.
            foreach (PrintFlags enum_flag in Enum.GetValues(typeof(PrintFlags)))
            {
                if (((int)flags & (int)enum_flag) > 0)
                {
                    result += enum_flag.ToString() + " ";
                }
            }
            return result;
        }
        /// <summary>
        /// Convert a set of flags to a readable string.  Intended for debug messages
        /// </summary>
        /// <param name="printFlags"></param>
        /// <returns></returns>
        internal static string FlagsToString(PrintMethodOptions flags)
        {
            string result = string.Empty;
            foreach (PrintMethodOptions enum_flag in Enum.GetValues(typeof(PrintMethodOptions)))
            {
                if (((int)flags & (int)enum_flag) > 0)
                {
                    result += enum_flag.ToString() + " ";
                }
            }
            return result;
        }
        #endregion
        #region Private/Protected methods
        /// <summary>
        /// Adds the built-in print method adapters
        /// </summary>
        protected virtual void InitializeAdapters()
        {
            // Automatic reindexing is turned off while the built-in adapters are added, so
            // UpdatePrintMethodAdapters runs once from the constructor instead of once per
            // adapter.
            updatePrintMethodAdapters = false;
            printMethodAdapters = new ArrayList();
            
            // The PrintMethodNone object goes first in the list
            AddPrintMethod(PrintMethodNone);
            AddPrintMethod(new PrintMethodPrintableControl());
            AddPrintMethod(new PrintMethodOleDraw());
            AddPrintMethod(new PrintMethodPrint());
            AddPrintMethod(new PrintMethodPrintToMetaFile());
            AddPrintMethod(new PrintMethodPrint_TextBox());
            AddPrintMethod(new PrintMethodPrint_ComboBox());
            AddPrintMethod(new PrintMethodPrint_DateTimePicker());
            AddPrintMethod(new PrintMethodPrint_RichTextBox());
            AddPrintMethod(new PrintMethodPrint_DataGrid());
            AddPrintMethod(new PrintMethodNPaint());

            // From here on, AddPrintMethod and the SupportedTypeAdded event reindex straight away.
            updatePrintMethodAdapters = true;

        }
        /// <summary>
        /// Updates collections to reflect current print method adapters.
        /// </summary>
        protected void UpdatePrintMethodAdapters()
        {
            // All three tables are rebuilt from scratch, which also discards every cached result
            // from GetPrintMethodForType.
            directDictionary = new Hashtable();
            controlDictionary = new Hashtable();
            interfaceDictionary = new Hashtable();

            Type[] types;

            foreach (IPrintMethodAdapter printMethodAdapter in printMethodAdapters)
            {
                types = printMethodAdapter.SupportedTypes;

                foreach (Type type in types)
                {
                    try
                    {
                        if (type.IsInterface)
                        {
                            // Hashtable.Add throws on a duplicate key, so two adapters claiming
                            // the same type cause an error instead of one silently overriding the
                            // other.
                            interfaceDictionary.Add(type, printMethodAdapter); 
                        }
                        else
                        {
                            controlDictionary.Add(type, printMethodAdapter);  
                        }
                    }
                    catch (System.ArgumentException)
                    {
                        // This finds the adapter that already holds the type, so the message can
                        // name both adapters that claim it.
                        string name1 = GetPrintMethodForType(type).GetType().ToString();
                        string name2 = printMethodAdapter.GetType().ToString();
                        string message = string.Format(PrintResources.GetString("DuplicateAdapter"), type.ToString(), name1, name2);
                        throw new ArgumentException(message);
                    }
                }
            }
        }
        /// <summary>
        /// Performs reverse lookup of print method that supports the specified control
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        protected IPrintMethodAdapter GetDirectPrintMethodForControl(Control control)
        {
            Type type = control.GetType();
            return GetDirectPrintMethodForType(type);
        }

        protected IPrintMethodAdapter GetDirectPrintMethodForType(Type type)
        {
            // The Hashtable indexer returns null for a missing key, so an unknown type gives null
            // without throwing.
            return directDictionary[type] as IPrintMethodAdapter;
        }
        /// <summary>
        /// Records the print method that supports the specified control's type
        /// </summary>
        /// <param name="control"></param>
        /// <param name="printMethodAdapter"></param>
        protected void AddPrintMethodForControl(Control control, IPrintMethodAdapter printMethodAdapter)
        {
            Type type = control.GetType();
            AddPrintMethodForType(type, printMethodAdapter);
        }

        protected void AddPrintMethodForType(Type type, IPrintMethodAdapter printMethodAdapter)
        {
            // The first recorded adapter for a type is kept. Later entries for the same type are
            // ignored.
            if (!directDictionary.ContainsKey(type))
            {
                directDictionary.Add(type, printMethodAdapter);
            }
        }
        /// <summary>
        /// Handles Control Print operations for a win needing user pre print objects
        /// </summary>
        /// <param name="g">The grpahics to draw with</param>
        /// <param name="c">The control</param>
        /// <param name="bounds">the dimensions of the control</param>
        /// <param name="e">Wether or not someone else does the printing</param>
        /// <param name="preDraw">A delegate to invoke</param>
        /// <returns>Boolean</returns>
        public  bool UserPrePrintViaMF(Graphics g, Control c, Rectangle bounds, bool e, BrariRen.Windows.Forms.ContainerPrinter.PreDrawCallback preDraw)
        {
            bool printMethodApplied = false;
            IntPtr hdc = System.IntPtr.Zero;
            Graphics tempg = null;
            Metafile m = null;
            bool isHandled = false;
            BrariRen.Windows.Forms.ContainerPrinter.PreDrawArgs preDrawArgs;
            Graphics cGraphics = null;
            try
            {
                cGraphics = c.CreateGraphics();
                hdc = cGraphics.GetHdc();

                if (hdc != System.IntPtr.Zero)
                {
                    // Unlike PrintViaMF, the frame is not enlarged by one pixel here.
                    m = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, emfType);
                    tempg = System.Drawing.Graphics.FromImage(m);

                    if (hdc != System.IntPtr.Zero)
                    {
                        cGraphics.ReleaseHdc(hdc);
                    }
                    hdc = System.IntPtr.Zero;

                    // The user callback draws through the DrawItemEventArgs Graphics, which
                    // records into the metafile.
                    preDrawArgs = new BrariRen.Windows.Forms.ContainerPrinter.PreDrawArgs(c, new DrawItemEventArgs(tempg, null, bounds, 0, DrawItemState.None));
                    if (preDraw != null)
                        preDraw(preDrawArgs);

                    // The return value is the callback's OwnerDrawn result, not whether recording
                    // succeeded. It stays false if no callback was given or if anything failed.
                    isHandled = preDrawArgs.OwnerDrawn;

                    printMethodApplied = true;
                }
                else
                {
                    throw new System.NullReferenceException("Failed to GetHdc from Control Graphics");
                }
            }
            catch (InvokeRequiredException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvokeRequiredExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlNotCreatedException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNotCreatedExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (InvalidTypeException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvalidTypeExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisibilityException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisibilityExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlNonVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNonVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            finally
            {
                if (tempg != null) tempg.Dispose();
                if (hdc != System.IntPtr.Zero) cGraphics.ReleaseHdc(hdc);
                if (cGraphics != null) cGraphics.Dispose();
            }
            try
            {
                if (m != null)
                {
                    if (printMethodApplied)
                    {
                        // Whatever the callback drew is drawn onto the page whether or not it
                        // reported OwnerDrawn.
                        g.DrawImage(m, bounds);
                    }
                    m.Dispose();
                }
                else if (e || c.Visible)
                {
                    // Draw the "missing metafile" icon and message
                    if (ShowErrorsOnPrintout)
                    {
                        DrawErrorMessage(g, c, "Error in UserPrePrintViaMF", "No metafile to render");
                    }
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "UserPrePrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            return isHandled;
        }

        /// <summary>
        /// Handles Control Print operations for a win needing user post print objects
        /// </summary>
        /// <param name="g">The grpahics to draw with</param>
        /// <param name="c">The control</param>
        /// <param name="bounds">the dimensions of the control</param>
        /// <param name="e">Wether or not someone else does the printing</param>
        /// <param name="postDraw">A delegate to invoke</param>
        /// <returns>Boolean</returns>
        public  bool UserPostPrintViaMF(Graphics g, Control c, Rectangle bounds, bool e, BrariRen.Windows.Forms.ContainerPrinter.PostDrawCallback postDraw)
        {
            bool printMethodApplied = false;
            IntPtr hdc = System.IntPtr.Zero;
            Graphics tempg = null;
            Metafile m = null;
            Graphics cGraphics = null;
            try
            {
                cGraphics = c.CreateGraphics();
                hdc = cGraphics.GetHdc();

                if (hdc != System.IntPtr.Zero)
                {
                    m = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, emfType);
                    tempg = System.Drawing.Graphics.FromImage(m);

                    if (hdc != System.IntPtr.Zero)
                    {
                        cGraphics.ReleaseHdc(hdc);
                    }
                    hdc = System.IntPtr.Zero;

                    // The post-print callback receives a Graphics that records into a metafile,
                    // which is then drawn on top of what was already printed at the same bounds.
                    DrawItemEventArgs drawItemEventArgs = new DrawItemEventArgs(tempg, null, bounds, 0, DrawItemState.None);
                    BrariRen.Windows.Forms.ContainerPrinter.PostDrawArgs postDrawArgs = new BrariRen.Windows.Forms.ContainerPrinter.PostDrawArgs(c, drawItemEventArgs);
                    if (postDraw != null)
                        postDraw(postDrawArgs);

                    printMethodApplied = true;
                }
                else
                {
                    throw new System.NullReferenceException("Failed to GetHdc from Control Graphics");
                }
            }
            catch (InvokeRequiredException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvokeRequiredExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlNotCreatedException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNotCreatedExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (InvalidTypeException ei)
            {
                string sError = string.Format(PrintResources.GetString("InvalidTypeExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisibilityException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisibilityExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (ControlNonVisualStyleException ei)
            {
                string sError = string.Format(PrintResources.GetString("ControlNonVisualStyleExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            finally
            {
                if (tempg != null) tempg.Dispose();
                if (hdc != System.IntPtr.Zero) cGraphics.ReleaseHdc(hdc);
                if (cGraphics != null) cGraphics.Dispose();
            }
            try
            {
                if (m != null)
                {
                    if (printMethodApplied)
                    {
                        g.DrawImage(m, bounds);
                    }
                    m.Dispose();
                }
                else if (e || c.Visible)
                {
                    // Draw the "missing metafile" icon and message
                    if (ShowErrorsOnPrintout)
                    {
                        DrawErrorMessage(g, c, "Error in UserPostPrintViaMF", "No metafile to render");
                    }
                }
            }
            catch (Exception ei)
            {
                string sError = string.Format(PrintResources.GetString("ExceptionInPrintViaMF"), ei.GetType().Name, "UserPostPrintViaMF");
                if (ShowErrorsOnPrintout)
                {
                    PrintMethodManager.DrawErrorMessage(g, c, sError, (ei).ToString());
                }
            }
            // This returns true once recording finished, even when the callback was null.
            return printMethodApplied;
        }


        /// <summary>
        /// Performs lookup of print method that supports the specified interface
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private IPrintMethodAdapter GetPrintMethodForInterface(Type type)
        {
            return interfaceDictionary[type] as IPrintMethodAdapter;
        }
        /// <summary>
        /// Performs lookup of print method that supports the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private IPrintMethodAdapter GetPrintMethodForBaseType(Type type)
        {
            return controlDictionary[type] as IPrintMethodAdapter;
        }

        #region Event Subscription

        /// <summary>
        /// Subscribes to print method adapter's events
        /// </summary>
        /// <param name="printMethodAdapter"></param>
        private void Subscribe(IPrintMethodAdapter printMethodAdapter)
        {
            // Removing the handler before adding it means registering the same adapter twice still
            // subscribes only once.
            printMethodAdapter.SupportedTypeAdded -= new SupportedTypeAddedHandler(printMethodAdapter_SupportedControlAdded);
            printMethodAdapter.SupportedTypeAdded += new SupportedTypeAddedHandler(printMethodAdapter_SupportedControlAdded);
            printMethodAdapter.SupportedTypeRemoved -= new SupportedTypeRemovedHandler(printMethodAdapter_SupportedControlRemoved);
            printMethodAdapter.SupportedTypeRemoved += new SupportedTypeRemovedHandler(printMethodAdapter_SupportedControlRemoved);
        }
        /// <summary>
        /// UnSubscribes from print method adapter's events
        /// </summary>
        /// <param name="printMethodAdapter"></param>
        private void UnSubscribe(IPrintMethodAdapter printMethodAdapter)
        {
            printMethodAdapter.SupportedTypeAdded -= new SupportedTypeAddedHandler(printMethodAdapter_SupportedControlAdded);
            printMethodAdapter.SupportedTypeRemoved -= new SupportedTypeRemovedHandler(printMethodAdapter_SupportedControlRemoved);
        }
        /// <summary>
        /// An event handler that that handles reactions when a print method adapter raises this event
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        private void printMethodAdapter_SupportedControlAdded(object sender, SupportedTypeEventArgs e)
        {
            // Adding a type rebuilds the whole index, which also clears the cache of resolved
            // types.
            if (updatePrintMethodAdapters)
            {
                UpdatePrintMethodAdapters();
            }
        }
        /// <summary>
        /// An event handler that that handles reactions when a print method adapter raises this event
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        private void printMethodAdapter_SupportedControlRemoved(object sender, SupportedTypeEventArgs e)
        {
            // Removing a type drops only that exact key. Cached derived types that resolved
            // through it keep their adapter until the next full rebuild.
            directDictionary.Remove(e.SupportedType);
            interfaceDictionary.Remove(e.SupportedType);
            controlDictionary.Remove(e.SupportedType);
        }

        #endregion


        #region Aux methods

        /// <summary>
        /// Enumeration callback that replays each record into mf. When inputColor is set, a
        /// background-colour record gets that colour in place of its own data.
        /// </summary>
        private bool enumerator_MoveNext(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
        {
            byte[] dataArray = null;
            if (inputColor != Color.Empty && recordType == EmfPlusRecordType.EmfSetBkColor)
            {
                if (data != System.IntPtr.Zero)
                {
                    // The colour is written in the byte order red, green, blue, then zero, which
                    // is the order of a GDI COLORREF value.
                    dataArray = new byte[4];
                    dataArray[3] = 0;
                    dataArray[2] = inputColor.B;
                    dataArray[1] = inputColor.G;
                    dataArray[0] = inputColor.R;
                }
            }
            else
            {
                if (data != System.IntPtr.Zero)
                {
                    // The record's payload is copied out of unmanaged memory, because the pointer
                    // is valid only for the duration of the callback.
                    dataArray = new byte[dataSize];
                    Marshal.Copy(data, dataArray, 0, dataSize);
                }
            }

            mf.PlayRecord(recordType, flags, dataSize, dataArray);
            // Returning true continues the enumeration through all records.
            return true;
        }

        /// <summary>
        /// Cleans up resources
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #endregion

        #region Members

        /// <summary>
        /// Collection of print method adapters
        /// </summary>
        ArrayList printMethodAdapters;
        /// <summary>
        /// Types already resolved to their print method adapter, directly or through an interface or base type
        /// </summary>
        Hashtable directDictionary;
        /// <summary>
        /// Collection of types and their supported print method adapter
        /// </summary>
        Hashtable controlDictionary;
        /// <summary>
        /// Collection of types and their supported print method adapter
        /// </summary>
        Hashtable interfaceDictionary;

        /// <summary>
        /// Internal print method used to draw unsopported controls
        /// </summary>
        PrintMethodNone printMethodNone;
        /// <summary>
        /// Controls if a print method adapter being added or removed should automatically refresh the controlDictionary and interfaceDictionary collections
        /// </summary>
        bool updatePrintMethodAdapters;

        /// <summary>
        /// Controls if unsupported controls and error messages are shown in the printout
        /// </summary>
        private static bool showErrorsOnPrintout = true;

        /// <summary>
        /// The constructor sets this to EmfOnly, and every metafile created in this class uses it.
        /// </summary>
        EmfType emfType;
        Metafile mf;
        /// <summary>
        /// Color.Empty means no background colour substitution.
        /// </summary>
        Color inputColor;
        #endregion

    }
}
