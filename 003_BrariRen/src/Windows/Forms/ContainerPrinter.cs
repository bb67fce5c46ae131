using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using BrariRen.Internals;
using BrariRen.Printing;

namespace BrariRen.Windows.Forms
{
    /// <summary>
    /// PrintForm's printing engine. It draws a container with its top left corner at the origin
    /// and its client area at its place inside, then the container's controls back to front at
    /// their places, each through the print method adapter its type resolves to.
    /// </summary>
    internal class ContainerPrinter
    {
        /// <summary>
        /// The print method adapters.
        /// </summary>
        public PrintMethodManager PrintMethods = new PrintMethodManager();

        /// <summary>
        /// Whether images are interpolated when drawn scaled.
        /// </summary>
        public bool UseInterpolation = true;

        /// <summary>
        /// Whether the container's borders and title bar are printed.
        /// </summary>
        public bool PrintBorders;

        private VisibleWhilePrintingLookup visibleWhilePrinting;
        private BackColorWhilePrintingLookup backColorWhilePrinting;
        private PreDrawCallback preDraw;
        private PostDrawCallback postDraw;
        private int doEventFrequency;
        private bool ignoreVisibilityErrors;
        private int printed;

        public ContainerPrinter(VisibleWhilePrintingLookup visibleWhilePrinting, BackColorWhilePrintingLookup backColorWhilePrinting, PreDrawCallback preDraw, PostDrawCallback postDraw)
        {
            this.visibleWhilePrinting = visibleWhilePrinting;
            this.backColorWhilePrinting = backColorWhilePrinting;
            this.preDraw = preDraw;
            this.postDraw = postDraw;
        }

        /// <summary>
        /// Application.DoEvents runs after every so many controls printed; 0 means never.
        /// </summary>
        public int DoEventFrequency
        {
            get { return doEventFrequency; }
            set { doEventFrequency = value; }
        }

        /// <summary>
        /// Hidden controls are printed too, and the adapters are told to ignore their visibility.
        /// </summary>
        public bool IgnoreVisibilityErrors
        {
            get { return ignoreVisibilityErrors; }
            set { ignoreVisibilityErrors = value; }
        }

        public void PrintChildren(Control container, PrintPageEventArgs e)
        {
            PrintChildren(container, e.Graphics);
        }

        public void PrintChildren(Control container, Graphics g)
        {
            GraphicsState state = g.Save();
            g.InterpolationMode = UseInterpolation ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
            printed = 0;
            Print(container, g, true);
            g.Restore(state);
        }

        /// <summary>
        /// The offset of the control's client area from its top left corner.
        /// </summary>
        private static Point ClientOffset(Control control)
        {
            Point client = control.PointToScreen(Point.Empty);
            Point outer = control.Parent != null ? control.Parent.PointToScreen(control.Location) : control.Location;
            return new Point(client.X - outer.X, client.Y - outer.Y);
        }

        private void Print(Control control, Graphics g, bool container)
        {
            Rectangle bounds = new Rectangle(Point.Empty, control.Size);
            Rectangle client = new Rectangle(ClientOffset(control), control.ClientSize);
            // Of a scrolling container PrintForm fits its whole scrollable area, shifted back by
            // the scroll position: that area is clipped and filled, not just the visible part.
            Rectangle area = client, fill = bounds;
            ScrollableControl scrolling = control as ScrollableControl;
            if (container && !PrintBorders && scrolling != null && scrolling.AutoScroll)
            {
                area = scrolling.DisplayRectangle;
                area.Offset(client.Location);
                fill = area;
            }
            GraphicsState state = g.Save();
            if (container && !PrintBorders)
            {
                g.IntersectClip(area);
            }

            // The print colour is filled, and the control wears it while its print method draws;
            // its own colour, or none, is put back before its children print.
            Color backColor = backColorWhilePrinting(control);
            PropertyDescriptor backColorProperty = TypeDescriptor.GetProperties(control)["BackColor"];
            bool ownBackColor = backColorProperty.ShouldSerializeValue(control);
            Color screenBackColor = control.BackColor;
            if (backColor != Color.Empty)
            {
                using (Brush brush = new SolidBrush(backColor))
                    g.FillRectangle(brush, fill);
                control.BackColor = backColor;
            }
            try
            {
                PrintFlags flags = PrintFlags.PrintClientArea | PrintFlags.PrintParentBackground;
                if (ignoreVisibilityErrors)
                {
                    flags |= PrintFlags.IgnoreVisibilityErrors;
                }
                IPrintMethodAdapter adapter = PrintMethods.GetPrintMethodForControl(control);
                bool drawsChildren = PrintMethods.RequiresPrintChildren(adapter, control);
                if (drawsChildren)
                {
                    flags |= PrintFlags.PrintChildren;
                }

                if (!PrintMethods.UserPrePrintViaMF(g, control, bounds, ignoreVisibilityErrors, preDraw))
                {
                    // A control that prints itself (through a container callback) draws straight
                    // onto the page; any other goes through a metafile.
                    if (PrintMethods.RequiresContainerPrintCallback(adapter, control))
                    {
                        PrintMethods.PrintDirect(control, g, adapter, flags);
                    }
                    else
                    {
                        PrintMethods.PrintViaMF(g, control, bounds, ignoreVisibilityErrors, adapter, flags);
                    }
                }
                if (backColor != Color.Empty)
                {
                    if (ownBackColor) control.BackColor = screenBackColor; else backColorProperty.ResetValue(control);
                }

                if (!drawsChildren)
                {
                    // Back to front: the last control in the collection is the bottom one.
                    GraphicsState children = g.Save();
                    g.IntersectClip(area);
                    for (int i = control.Controls.Count - 1; i >= 0; i--)
                    {
                        Control child = control.Controls[i];
                        if (!visibleWhilePrinting(child) || (!child.Visible && !ignoreVisibilityErrors))
                        {
                            continue;
                        }
                        GraphicsState childState = g.Save();
                        g.TranslateTransform(client.X + child.Left, client.Y + child.Top);
                        Print(child, g, false);
                        g.Restore(childState);
                    }
                    g.Restore(children);
                }

                PrintMethods.UserPostPrintViaMF(g, control, bounds, ignoreVisibilityErrors, postDraw);
            }
            finally
            {
                g.Restore(state);
            }

            printed++;
            if (doEventFrequency > 0 && printed % doEventFrequency == 0)
            {
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Called before a control is drawn.
        /// </summary>
        public delegate void PreDrawCallback(PreDrawArgs e);

        /// <summary>
        /// Called after a control is drawn.
        /// </summary>
        public delegate void PostDrawCallback(PostDrawArgs e);

        /// <summary>
        /// Drawing arguments before a control is drawn; a handler that draws the control
        /// itself sets OwnerDrawn.
        /// </summary>
        public class PreDrawArgs : DrawItemEventArgs
        {
            private Control control;
            private bool ownerDrawn;

            public PreDrawArgs(Control control, DrawItemEventArgs e)
                : base(e.Graphics, e.Font, e.Bounds, e.Index, e.State, e.ForeColor, e.BackColor)
            {
                this.control = control;
            }

            public Control Control
            {
                get { return control; }
            }

            public bool OwnerDrawn
            {
                get { return ownerDrawn; }
                set { ownerDrawn = value; }
            }
        }

        /// <summary>
        /// Drawing arguments after a control is drawn.
        /// </summary>
        public class PostDrawArgs : DrawItemEventArgs
        {
            private Control control;

            public PostDrawArgs(Control control, DrawItemEventArgs e)
                : base(e.Graphics, e.Font, e.Bounds, e.Index, e.State, e.ForeColor, e.BackColor)
            {
                this.control = control;
            }

            public Control Control
            {
                get { return control; }
            }
        }
    }
}
