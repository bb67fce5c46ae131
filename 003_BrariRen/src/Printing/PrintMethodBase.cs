/*
 * Renders Windows Forms controls onto a Graphics surface, either by sending WM_PRINT to the
 * control's window or by calling its OnPaintBackground and OnPaint methods through reflection. The
 * constructor builds a SupportedOptionsMapper and then calls the derived class's
 * InitializeKnownTypes, which registers the control types the adapter handles and the
 * PrintMethodOptions for each. Before drawing, ValidateControl checks a control against those
 * options and against the runtime state: whether its handle is created, which thread is calling,
 * whether visual styles are active and whether it is visible. Print forwards to the virtual
 * PrintControl, which subclasses override, using the border, fill, flag-conversion and alignment
 * helpers defined here. Facts about the runtime and the operating system are computed once and
 * cached in static fields shared by all instances.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using BrariRen.Printing;
using BrariRen.Win32;

namespace BrariRen.Printing
{
    /// <summary>
    /// Implements IPrintMethodAdapter. A concrete adapter must implement InitializeKnownTypes and
    /// should override PrintControl, because the default PrintControl only reports that no drawing
    /// logic exists.
    /// </summary>
    public abstract class PrintMethodBase: IPrintMethodAdapter
    {
        #region Internal variables
        /// <summary>
        /// Assigned once in the constructor and never replaced; every supported-type query and
        /// change goes through this mapper by way of the SupportedOptionsMapper property.
        /// </summary>
        private SupportedOptionsMapper supportedTypeMapper;
        /// <summary>
        /// Names of non-public Control members looked up by reflection: the two paint methods are
        /// used by InvokePaintControl and CreateControl by ReCreateControl.
        /// </summary>
        private string _OnPaintBackgroundName = "OnPaintBackground";
        private string _OnPaintName = "OnPaint";
        private string _CreateControlName = "CreateControl";

        /// <summary>
        /// Static caches shared by every adapter instance; each check flag records whether its
        /// paired values have been computed yet.
        /// </summary>
        private static bool visualStyleCheck;
        private static bool appUsingVisualStyles;
        private static bool clrCheck;
        private static bool clr2inuse;
        private static bool clr1inuse;

        /// <summary>
        /// When true, ValidateControl tries to create the handle of a control that is not yet
        /// created, before it tests RequiresCreatedControl.
        /// </summary>
        private bool createIfNotCreated = true;
        #endregion
		
		#region EventHandlers
		/// <summary>
		/// Raised only after the mapper has already been changed, so handlers see the new state.
		/// </summary>
		public event SupportedTypeAddedHandler SupportedTypeAdded;
			
		public event SupportedTypeRemovedHandler SupportedTypeRemoved;
		#endregion

        #region Instantiation
        /// <summary>
        /// InitializeKnownTypes runs before the derived constructor's body, so it must not depend
        /// on fields that constructor sets. No handler can be attached yet, so events raised during
        /// this call reach no one.
        /// </summary>
        public PrintMethodBase()
        {
            // The mapper must exist before InitializeKnownTypes runs, because registrations made
            // there via AddSupportedType write straight into it.
            supportedTypeMapper = new SupportedOptionsMapper();

            InitializeKnownTypes();
        } 
        #endregion

        #region Support Methods

        #region Private
        /// <summary>
        /// Calls Control's non-public CreateControl with the single argument true so that the
        /// handle gets created. Any exception from the lookup or the call is discarded, so a
        /// failure shows only as control.Created staying false, which ValidateControl then checks.
        /// </summary>
        void ReCreateControl(Control c)
        {
            try
            {
                // The lookup is made on the Control base type, not on the runtime type of the
                // control passed in.
                MemberInfo[] mi = typeof(Control).GetMember(_CreateControlName, BindingFlags.Instance | BindingFlags.NonPublic);

                if (mi.Length > 0)
                {
                    MethodInfo mthInfo = (MethodInfo)mi[0];
                    mthInfo.Invoke(c, new object[] { true });

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Provides simulated OnPaintBackground and OnPaint events for certain controls
        /// </summary>
        /// <remarks>
        /// Some controls require that these events are called directly rather than relying on the PrintToBitmap or WM_PRINT to trigger 
        /// them.
        /// </remarks>
        protected void InvokePaintControl(Control targ, Graphics g, Rectangle rec)
        {
            //OnPaintBackground
            MemberInfo[] mi = (MemberInfo[])GetMembers(targ, _OnPaintBackgroundName, BindingFlags.Instance | BindingFlags.NonPublic);

            // The background is painted first so that OnPaint draws over it. If either method is
            // not found, that step is skipped without error, and each call gets its own
            // PaintEventArgs wrapping the same Graphics and rectangle.
            if (mi.Length > 0)
            {
                InvokeMethod(targ, (MethodInfo)mi[0], g, rec);
            }

            //OnPaint
            mi = (MemberInfo[])GetMembers(targ, _OnPaintName, BindingFlags.Instance | BindingFlags.NonPublic);

            if (mi.Length > 0)
            {
                InvokeMethod(targ, (MethodInfo)mi[0], g, rec);
            }
        }

        /// <summary>
        /// Handle calling the WM_PRINT message for the control
        /// </summary>        
        protected void WMPrint(Graphics graphics, Control control, IntPtr flags)
        {
            // Reading control.Handle creates the window handle if it does not exist yet, so the
            // message always has a target window.
            WMPrint(graphics, control.Handle, flags);
        }

        /// <summary>
        /// Handle calling the WM_PRINT message for the control
        /// </summary>        
        protected void WMPrint(Graphics graphics, IntPtr hWnd, IntPtr flags)
        {
            // Stays zero until GetHdc succeeds, which is how the finally block knows whether there
            // is a DC to release.
            IntPtr tempHdc = IntPtr.Zero;

            try
            {
                // While the HDC is held, the Graphics cannot be used for GDI+ drawing, so it is
                // released in the finally block before any caller draws again.
                tempHdc = graphics.GetHdc();

                if (tempHdc != IntPtr.Zero)                     
                {
                    // WM_PRINT asks the window to draw itself into the given device context. Flags
                    // travels as lParam and selects the parts drawn, typically a value built by
                    // ConvertPrintFlags.
                    SendMessage(hWnd, WindowsMessages.WM_PRINT, tempHdc, flags);

                }
                else
                {
                    // A zero HDC means nothing was acquired, so the finally block skips the
                    // release.
                    throw new NullReferenceException("Failed to GetHdc from Graphics");
                }
            }
            finally
            {
                if (tempHdc != IntPtr.Zero)
                {
                    graphics.ReleaseHdc(tempHdc);
                }
            }

        }
        #endregion

        #region Protected
        /// <summary>
        /// Helper method to fill the client area
        /// </summary>
        protected void FillClientRectangle(Graphics graphics, Control control, Point offset, Size sizeAdjust)
        {
            // The brush is the control's BackColor and is disposed once the fill is done.
            using (Brush brush = new SolidBrush(control.BackColor))
            {
                // The size is the client size plus sizeAdjust, and the rectangle is then moved by
                // offset. For example, a client size of 100x50 with sizeAdjust (-2,-2) and offset
                // (1,1) fills (1,1,98,48).
                Rectangle r = new Rectangle(Point.Empty, control.ClientSize + sizeAdjust);
                r.Offset(offset);
                graphics.FillRectangle(brush, r);

            }
        }

        /// <summary>
        /// Helper method to draw the Control's BorderStyle
        /// </summary>
        protected void PrintBorder(Graphics graphics, Control control, BorderStyle borderStyle, Size offset)
        {                                   
                // The border box starts at the origin and is the full control size reduced by
                // offset. For example, a 120x40 control with offset (4,0) yields (0,0,116,40).
                Rectangle bounds = new Rectangle(0, 0, control.Width - offset.Width, control.Height - offset.Height);

                PrintBorder(graphics, control, bounds, borderStyle, Border3DStyle.SunkenOuter);
        }

        /// <summary>
        /// Helper method to draw the Control's BorderStyle
        /// </summary>
        protected void PrintBorder(HandleRef hDC, Control control, BorderStyle borderStyle, Size offset)
        {            
            // Wraps the raw device context in a Graphics for the duration of the drawing and
            // disposes that Graphics afterwards.
            using (Graphics graphics = Graphics.FromHdcInternal(hDC.Handle))
            {               
                PrintBorder(graphics, control, borderStyle, offset);
            }
        }

        /// <summary>
        /// Raises the SupportedTypeAdded event
        /// </summary>
        protected virtual void OnSupportedTypeAdded(SupportedTypeEventArgs e)
        {
            // The null check avoids invoking an event that has no subscribers.
            if (SupportedTypeAdded != null)
            {
                SupportedTypeAdded(this, e);
            }
        }

        /// <summary>
        /// Raises the SupportedTypeRemoved event
        /// </summary>
        protected virtual void OnSupportedTypeRemoved(SupportedTypeEventArgs e)
        {
            if (SupportedTypeRemoved != null)
            {
                SupportedTypeRemoved(this, e);
            }
        }

        /// <summary>
        /// Checks whether the control can be printed by this print method
        /// </summary>
        protected bool ValidateControl(Control control, PrintFlags printFlags, bool throwException)
        {
            // The options are fetched once and reused by the later checks. Checks run in a fixed
            // order: with throwException set, the first failure throws; without it, every check
            // runs and any failure leaves the result false.
            Type controlType = control.GetType();
            PrintMethodOptions options = GetSupportedOptionsForType(controlType);
            bool isValid = IsSupportedType(controlType);

            // An unsupported type without throwException does not return early, so the
            // handle-creation attempt below can still happen.
            if (!isValid && throwException)
            {
                string message = string.Format(PrintResources.GetString("InvalidTypeExceptionFormatString"),
                    GetType().ToString(), this.SupportedOptionsMapper.KnownTypesDescription);
                throw new InvalidTypeException(message);
            }

            // This must come before the RequiresCreatedControl test, so that a control created
            // here passes that test.
            if (!control.Created && createIfNotCreated)
            {
                ReCreateControl(control);
            }

            if (!control.Created && (options & PrintMethodOptions.RequiresCreatedControl) > 0)
            {
                isValid = false;
                if (throwException)
                {
                    string message = string.Format(PrintResources.GetString("ControlNotCreatedExceptionFormatString"), control.Name);
                    throw new ControlNotCreatedException(message);
                }
            }

            // InvokeRequired means the caller is not on the thread that owns the control's handle,
            // and the control has to be drawn from that thread.
            if (control.InvokeRequired)
            {
                isValid = false;
                if (throwException)
                {
                    string message = string.Format(PrintResources.GetString("InvokeRequiredExceptionFormatString"), control.Name);
                    throw new InvokeRequiredException(message);
                }
            }

            // Fails when the application is themed, the control reports that it uses visual
            // styles, and the adapter's options for this type lack CanPrintVisualStyle.
            if (AppUsingVisualStyles && IsControlUsingVisualStyle(control) && (options & PrintMethodOptions.CanPrintVisualStyle) == 0)
            {
                isValid = false;
                if (throwException)
                {
                    string message = string.Format(PrintResources.GetString("ControlVisualStyleExceptionFormatString"),
                        control.Name, GetType().ToString());
                    throw new ControlVisualStyleException(message);
                }
            }

            // Because IsControlUsingVisualStyle returns true for every control except a non-System
            // CheckBox, for most types this check reduces to whether the options lack
            // CanPrintNonVisualStyle while the application is unthemed.
            if (!AppUsingVisualStyles && IsControlUsingVisualStyle(control) && (GetSupportedOptionsForType(controlType) & PrintMethodOptions.CanPrintNonVisualStyle) == 0)
            {
                isValid = false;
                if (throwException)
                {
                    string message = string.Format(PrintResources.GetString("ControlNonVisualStyleExceptionFormatString"),
                        control.Name, GetType().ToString());
                    throw new ControlNonVisualStyleException(message);
                }
            }

            // Applies only when the type's options include RequiresVisibleControl, and the
            // IgnoreVisibilityErrors flag turns it off entirely.
            if ((printFlags & PrintFlags.IgnoreVisibilityErrors) == 0 && (options & PrintMethodOptions.RequiresVisibleControl) > 0 && !control.Visible)
            {
                isValid = false;
                if (throwException)
                {
                    string message = string.Format(PrintResources.GetString("ControlVisibilityExceptionFormatString"),
                        control.Name, GetType().ToString());
                    throw new ControlVisibilityException(message);
                }
            }

            return isValid;
        }
        #endregion

        #endregion

        #region IPrintMethodAdapter Members

        #region Methods
        /// <summary>
        /// Registers the type with the mapper and then raises SupportedTypeAdded; the other
        /// overload also sets the type's options.
        /// </summary>
        public void AddSupportedType(Type type)
        {
            this.SupportedOptionsMapper.AddKnownType(type);

            OnSupportedTypeAdded(new SupportedTypeEventArgs(type));
        }

        public void AddSupportedType(Type type, PrintMethodOptions printMethodOptions)
        {
            this.SupportedOptionsMapper.AddKnownType(type, printMethodOptions);
			
            OnSupportedTypeAdded(new SupportedTypeEventArgs(type));
        }

        /// <summary>
        /// A type counts as supported whenever the mapper's FindMatchingType returns a non-null
        /// type for it.
        /// </summary>
        public bool IsSupportedType(Type type)
        {
            Type foundType = this.SupportedOptionsMapper.FindMatchingType(type);

            return (foundType != null);
        }
				
        public PrintMethodOptions GetSupportedOptionsForType(Type type)
        {
            return this.SupportedOptionsMapper.GetOptionsForType(type);
        }

        public void SetSupportedOptionsForType(Type type, PrintMethodOptions printMethodOptions)
        {
            this.SupportedOptionsMapper.SetOptionsForType(type, printMethodOptions);
        }
        
		/// <summary>
		/// SupportedTypeRemoved is raised after the mapper call whatever that call did, including
		/// for a type that was never registered.
		/// </summary>
		public void RemoveSupportedType(Type type)
        {
            this.SupportedOptionsMapper.RemoveKnownType(type);
			
            OnSupportedTypeRemoved(new SupportedTypeEventArgs(type));
        }
		        
		/// <summary>
		/// Non-virtual entry point that passes its arguments straight through to PrintControl.
		/// </summary>
		public void Print(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            PrintControl(graphics, control, bounds, printFlags);
        }

        /// <summary>
        /// Subclasses override this to draw. The base version hands PrintErrorPainter the target
        /// Graphics and a message that names the control's runtime type.
        /// </summary>
        public virtual void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            PrintErrorPainter.NotImplementedExceptionFactory(graphics, control,
                "Default PrintMethodBase.PrintControl implementation",
                "You need to implement an override of the PrintControl method to provide drawing logic for Controls of type " + control.GetType().ToString() + ".");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Read-only view of the mapper's KnownTypes; changes go through AddSupportedType and
        /// RemoveSupportedType.
        /// </summary>
        public Type[] SupportedTypes
        {
            get { return this.SupportedOptionsMapper.KnownTypes; }
        }
        #endregion

        #endregion

        #region Abstract Methods
        /// <summary>
        /// Called from the constructor, so the adapter's supported types are registered as soon as
        /// it exists.
        /// </summary>
        protected abstract void InitializeKnownTypes(); 
        #endregion

        #region Properties
        public SupportedOptionsMapper SupportedOptionsMapper
        {
            get { return supportedTypeMapper; }
        }

        /// <summary>
        /// Setting this to false makes ValidateControl leave uncreated controls as they are, so
        /// types with RequiresCreatedControl then fail validation.
        /// </summary>
        public bool CreateIfNotCreated
        {
            get { return createIfNotCreated; }
            set { createIfNotCreated = value; }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Indicates if visual styles are enabled
        /// </summary>
        /// <remarks>
        /// Windows XP or later and both App and User has visual styles enabled
        /// </remarks>
        public static Boolean AppUsingVisualStyles
        {
            // Evaluated once per AppDomain. Two threads arriving before the flag is set may each
            // compute the value under the lock, and both produce the same result.
            get
            {
                if (!visualStyleCheck)
                {
                    lock (typeof(PrintMethodBase))
                    {
                        appUsingVisualStyles = PlatformSupportsVisualStyles();

                        visualStyleCheck = true;
                    }
                }
                return appUsingVisualStyles;

            }
        }

        /// <summary>
        /// Indicates whether the Domain is using the CLR 2.0 method of Invoke
        /// </summary>
        public static bool Clr2InUse
        {
            // Clr2InUse and Clr1InUse share clrCheck and fill both fields together, so whichever
            // is read first caches the answer for the other.
            get
            {
                if (!clrCheck)
                {
                    lock (typeof(PrintMethodBase))
                    {
                        clr2inuse = IsClr2();
                        clr1inuse = IsClr1();

                        clrCheck = true;
                    }
                }
                return clr2inuse;
            }
        }

        /// <summary>
        /// Indicates whether the Domain is using the CLR 1.0 method of Invoke
        /// </summary>
        public static bool Clr1InUse
        {
            get
            {
                if (!clrCheck)
                {
                    lock (typeof(PrintMethodBase))
                    {
                        clr2inuse = IsClr2();
                        clr1inuse = IsClr1();

                        clrCheck = true;
                    }
                }
                return clr1inuse;
            }
        }

        /// <summary>
        /// Check if the PrintToMetafile is available for this platform
        /// </summary>
        public static bool PrintToMetafileAvailable
        {
            // Reads the version of the running CLR from Environment.Version. For the 1.x runtimes
            // both the exact build and a minimum revision must match, while any major version of 2
            // or above qualifies directly.
            get
            {
                return (Environment.Version.Major == 1 &&
                    Environment.Version.Minor == 0 &&
                    Environment.Version.Build == 3705 &&
                    Environment.Version.Revision >= 6018) ||    //CLR 1.0, Service Pack 1 and higher
                    (Environment.Version.Major == 1 &&
                    Environment.Version.Minor == 1 &&
                    Environment.Version.Build == 4322 &&
                    Environment.Version.Revision >= 2032) ||    //CLR 1.1, Service Pack 1 and higher
                    (Environment.Version.Major >= 2);           //CLR 2.0 and higher
            }
        } 
        #endregion
        
        #region PrintFlags Conversions
        /// <summary>
        /// Translates the library's high-level PrintFlags into the PRF_ bits sent as lParam with
        /// WM_PRINT. For example, PrintChildren plus PrintClientArea gives PRF_CHILDREN, PRF_OWNED
        /// and PRF_CLIENT; an input with none of the three flags gives 0.
        /// </summary>
        protected static long ConvertPrintFlags(PrintFlags printFlags)
        {
            long result = 0;
            
            if ((printFlags & PrintFlags.PrintChildren) > 0)
            {
                result |= (long)(PrintFlags.PRF_CHILDREN | PrintFlags.PRF_OWNED);
            }
            if ((printFlags & PrintFlags.PrintClientArea) > 0)
            {
                result |= (long)PrintFlags.PRF_CLIENT;

            }
            if ((printFlags & PrintFlags.PrintParentBackground) > 0)
            {
                result |= (long)(PrintFlags.PRF_NONCLIENT | PrintFlags.PRF_ERASEBKGND);
            }

            return result;
        }
        #endregion

        #region HorizontalAlignment and Drawing conversions
        /// <summary>
        /// Right maps to Far and Center maps to Center; Left and any unlisted value fall to Near.
        /// </summary>
        protected static StringAlignment ToStringAlignment(HorizontalAlignment horizontalAlignment)
        {
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Right:
                    {
                        return StringAlignment.Far;
                    }
                case HorizontalAlignment.Center:
                    {
                        return StringAlignment.Center;
                    }
                case HorizontalAlignment.Left:
                default:
                    {
                        return StringAlignment.Near;
                    }
            }
        }

        /// <summary>
        /// Translates regular horizontal alignment values based upon the current RightToLeft setting
        /// </summary>
        /// <param name="align">The alignment to translate from</param>
        /// <param name="rightToLeft">The current RightToLeft setting</param>
        /// <returns>The new HorizontalAlignment value that should be used for drawing</returns>
        protected HorizontalAlignment RtlTranslateHorizontal(HorizontalAlignment align, RightToLeft rightToLeft)
        {
            // Only RightToLeft.Yes mirrors Left and Right; Center passes through, and so do No and
            // Inherit, which are not resolved here.
            if (RightToLeft.Yes == rightToLeft)
            {
                if (HorizontalAlignment.Left == align)
                {
                    return HorizontalAlignment.Right;
                }
                if (HorizontalAlignment.Right == align)
                {
                    return HorizontalAlignment.Left;
                }
            }
            return align;

        }

        /// <summary>
        /// Translates regular content alignment values based upon the current RightToLeft setting
        /// </summary>
        /// <param name="align">The alignment to translate from</param>
        /// <param name="rightToLeft">The current RightToLeft setting</param>
        /// <returns>The new ContentAlignment value that should be used for drawing</returns>
        protected ContentAlignment RtlTranslateContent(ContentAlignment align, RightToLeft rightToLeft)
        {
            // Each row pairs a left alignment with its right mirror. The Center alignments appear
            // in no row, so they never change; for example, MiddleLeft with RightToLeft.Yes
            // becomes MiddleRight.
            ContentAlignment[][] alignArray = new ContentAlignment[][]{ 
					new ContentAlignment[]{ContentAlignment.TopLeft, ContentAlignment.TopRight}, 
					new ContentAlignment[]{ContentAlignment.MiddleLeft, ContentAlignment.MiddleRight}, 
					new ContentAlignment[]{ContentAlignment.BottomLeft, ContentAlignment.BottomRight}
                };

            if (RightToLeft.Yes == rightToLeft)
            {


                for (int i = 0; i < 3; i++)
                {
                    if (alignArray[i][0] == align)
                    {
                        return alignArray[i][1];
                    }
                    if (alignArray[i][1] == align)
                    {
                        return alignArray[i][0];
                    }
                }

            }

            return align;
        }
        #endregion
        
        #region Private Methods

        #region CLR Typing
        /// <summary>
        /// Checks whether the current runtime is the CLR 2.0 or later
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool IsClr2()
        {
            // Any major version of 2 or higher counts as CLR 2.
            return (System.Environment.Version.Major >= 2);
        }

        /// <summary>
        /// Checks whether the current runtime is the CLR 1.0
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool IsClr1()
        {
            // Only version 1.0 matches, so on 1.1 both IsClr1 and IsClr2 return false.
            return (System.Environment.Version.Major == 1 && System.Environment.Version.Minor == 0);
        }
        #endregion

        #region Visual Styles
        /// <summary>
        /// Checks whether a Windows XP or later platform supports visual styles and if they are enabled on the current system
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool PlatformSupportsVisualStyles()
        {
            OperatingSystem os = System.Environment.OSVersion;

            // Because & binds tighter than |, this reads as major 5 with minor 1 or higher, or any
            // major above 5, which means Windows XP or later on the NT platform.
            if ((os.Platform == PlatformID.Win32NT) && ((os.Version.Major == 5) & (os.Version.Minor >= 1) | (os.Version.Major > 5)))
            {
                Win32.NativeMethods.DLLVERSIONINFO ver = new Win32.NativeMethods.DLLVERSIONINFO();

                // cbSize has to hold the struct's marshalled size before DllGetVersion fills the
                // struct.
                ver.cbSize = Marshal.SizeOf(ver);

                // A return value of 0 is S_OK; any other result falls through to false.
                int hr = Win32.UnsafeNativeMethods.DllGetVersion(ref ver);

                if (hr == 0)
                {
                    //a major version above 5 is required, and both the user and the application must be themed
                    return ver.dwMajorVersion > 5 &&
                        Win32.UnsafeNativeMethods.IsThemeActive() &&
                        Win32.UnsafeNativeMethods.IsAppThemed();
                }
            }

            //Earlier versions of Windows or the version could not be determined
            return false;
        }

        
        #endregion

        #region Reflection Methods
        /// <summary>
        /// Searches the control's runtime type and returns an array that callers cast back to
        /// MemberInfo[].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private object GetMembers(Control targ, string methName, BindingFlags flags)
        {            
            return targ.GetType().GetMember(methName, flags);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InvokeMethod(Control targ, MethodInfo mi, Graphics g, Rectangle rec)
        {
            // Each invocation receives a new PaintEventArgs built from the given Graphics and
            // rectangle.
            mi.Invoke(targ, new object[] { GetPaintEventArgs(g, rec) });
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private PaintEventArgs GetPaintEventArgs(Graphics g, Rectangle rec)
        {
            return new PaintEventArgs(g, rec);
        }

        #endregion

        #region Message Helper Methods
        /// <summary>
        /// Sends the specified message to a window or windows.
        /// </summary>
        /// <param name="hWnd">a Handle to the object/control that recieves the message</param>
        /// <param name="msg">Message Id (As Int32)</param>
        /// <param name="w">A message specific value.</param>
        /// <param name="l">A message specific value.</param>
        /// <returns>A message specific return value</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr w, IntPtr l)
        {
            // HandleRef keeps this adapter alive until the native SendMessage call has returned.
            return UnsafeNativeMethods.SendMessage(new HandleRef(this, hWnd), msg, w, l);
        }

        /// <summary>
        /// Sends the specified message to a window or windows.
        /// </summary>
        /// <param name="control">The Control/Window to send the message to</param>
        /// <param name="msg">Message Id (As Int32)</param>
        /// <param name="w">A message specific value.</param>
        /// <param name="l">A message specific value.</param>
        /// <returns>A message specific return value</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IntPtr SendMessage(Control control, Int32 msg, IntPtr w, IntPtr l)
        {
            // HandleRef keeps the control alive during the native call, and reading Handle creates
            // the window if needed.
            return UnsafeNativeMethods.SendMessage(new HandleRef(control, control.Handle), msg, w, l);
        } 
        #endregion

        /// <summary>
        /// Derived adapters can override this. Its result drives both visual-style checks in
        /// ValidateControl.
        /// </summary>
        protected virtual bool IsControlUsingVisualStyle(Control control)
        {
            CheckBox chk = control as CheckBox;
            if (chk != null)
            {
                //only a system drawn checkbox uses the visual style
                return (chk.FlatStyle == FlatStyle.System);
            }

            //default to true for all other controls for now
            return true;
        }

        /// <summary>
        /// Helper method to draw a border of type BorderStyle
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintBorder(Graphics graphics, Control control, Rectangle bounds, BorderStyle borderStyle, Border3DStyle border3DStyle)
        {
            // Only None, FixedSingle and Fixed3D are handled; any other value leaves the switch
            // without drawing.
            switch (borderStyle)
            {
                case BorderStyle.None:
                    {
                        //do nothing
                        return;
                    }
                case (BorderStyle.FixedSingle):
                    {
                        //draw on the pixel centres, so the right and bottom edges stay inside the bounds
                        RectangleF offsetRect = bounds;
                        // For example, bounds (0,0,100,20) become (0.5,0.5,99,19), so the lines
                        // run through the centres of pixel columns 0 and 99 and rows 0 and 19.
                        offsetRect.Offset(0.5f, 0.5f);
                        offsetRect.Width -= 1f;
                        offsetRect.Height -= 1f;

                        using (Pen pen = new Pen(Color.FromKnownColor(KnownColor.WindowFrame)))
                        {
                            graphics.DrawRectangle(pen, offsetRect.X, offsetRect.Y, offsetRect.Width, offsetRect.Height);
                        }

                        return;
                    }
                case (BorderStyle.Fixed3D):
                    {
                        RectangleF rect = bounds;

                        Color dark = Color.FromKnownColor(KnownColor.ControlDark);
                        Color darkDark = Color.FromKnownColor(KnownColor.ControlDarkDark);
                        Color lightLight = Color.FromKnownColor(KnownColor.ControlLightLight);
                        Color light = Color.FromKnownColor(KnownColor.ControlLight);

                        // The outer ring is ControlDark on the top and left and ControlLightLight
                        // on the bottom and right.
                        PrintBorder(graphics, rect, dark, lightLight);

                        // Shrinking by one pixel on every side places the second ring,
                        // ControlDarkDark and ControlLight, just inside the first.
                        rect.Inflate(-1f, -1f);

                        PrintBorder(graphics, rect, darkDark, light);

                        return;
                    }
            }

        }

        /// <summary>
        /// Draws the left and top edges in the first colour and the right and bottom edges in the
        /// second, each half a pixel inside r. For r = (0,0,100,20), the left edge is at x 0.5, the
        /// top at y 0.5, the right at x 99.5 and the bottom at y 19.5.
        /// </summary>
        private void PrintBorder(Graphics graphics, RectangleF r, Color topLeftInner, Color bottomRightInner)
        {
            float halfPenWidth = 0.5f;

            using (Pen penTopLeftInner = new Pen(topLeftInner))
            {
                graphics.DrawLine(penTopLeftInner, r.Left + halfPenWidth, r.Bottom, r.Left + halfPenWidth, r.Top);
                graphics.DrawLine(penTopLeftInner, r.Left, r.Top + halfPenWidth, r.Right, r.Top + halfPenWidth);
            }

            using (Pen penBottomRightInner = new Pen(bottomRightInner))
            {
                graphics.DrawLine(penBottomRightInner, r.Right - halfPenWidth, r.Top, r.Right - halfPenWidth, r.Bottom);
                graphics.DrawLine(penBottomRightInner, r.Right, r.Bottom - halfPenWidth, r.Left, r.Bottom - halfPenWidth);
            }
        }
        #endregion

        /// <summary>
        /// Captures the control at its own Width by Height through WM_PRINT into an off-screen
        /// bitmap, then draws that bitmap scaled to fill bounds on the target Graphics.
        /// </summary>
        internal void ObjectToBitmap(Control control, Graphics graphics, Rectangle bounds, IntPtr flags)
        {
            Bitmap targetBitmap = null;
            Graphics memoryGraphics = null;
            
            try
            {
                //create a new Bitmap object
                targetBitmap = new Bitmap(control.Width, control.Height, graphics);
                //create a new graphics object from our image
                memoryGraphics = Graphics.FromImage(targetBitmap);

                memoryGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                
                WMPrint(memoryGraphics, control, flags);

                //draw the image
                graphics.DrawImage(targetBitmap, bounds.X, bounds.Y, bounds.Width, bounds.Height);

            }
            finally
            {
                // The bitmap's Graphics is disposed before the bitmap it draws into.
                if (memoryGraphics != null)
                {
                    memoryGraphics.Dispose();
                }
                if (targetBitmap != null)
                {
                    targetBitmap.Dispose();
                }
            }
        }
    }
}
