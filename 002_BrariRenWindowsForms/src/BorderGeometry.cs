using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BrariRen.Windows.Forms
{
    /// <summary>
    /// The points of a border drawn around a rectangle.
    /// </summary>
    /// <remarks>
    /// The border points are moved inwards by half the width of the matching line.
    /// </remarks>
    internal class BorderGeometry
    {
        /// <summary>
        /// The rectangle the border is drawn around.
        /// </summary>
        private Rectangle fLogicalRectangle;
        /// <summary>
        /// The style of the border lines.
        /// </summary>
        private BorderStyle fBorderStyle;

        /// <summary>
        /// Top-left start of the top line.
        /// </summary>
        public Point TopLeftBorderPoint
        {
            get
            {
                // Each integer point moves inward along its line's thickness by half the width,
                // rounded, so a thick line drawn centred on the point stays inside the rectangle.
                // For example, with Y 10 and a top width of 3, Y becomes 10 + Math.Round(1.5) =
                // 12. Math.Round rounds halves to even, so a width of 5 adds 2, not 3.
                Point result = new Point(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y);
                result.Y += (int)Math.Round(fBorderStyle.TopLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Top-left start of the top line.
        /// </summary>
        public PointF TopLeftBorderPointF
        {
            get
            {
                // The float versions keep the exact half width with no rounding; a top width of 3
                // at Y 10 gives 11.5.
                PointF result = new PointF(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y);
                result.Y += (fBorderStyle.TopLine.Width / 2);

                return result;
            }
        }

        /// <summary>
        /// Top-right end of the top line.
        /// </summary>
        public Point TopRightBorderPoint
        {
            get
            {
                // Integer end points use the last pixel inside the rectangle (Width - 1); the
                // float versions below use the outer edge (Width). Width 100 at X 0 gives 99 here
                // and 100 in the float version.
                Point result = new Point(fLogicalRectangle.Location.X
                    + fLogicalRectangle.Width - 1, fLogicalRectangle.Location.Y);


                result.Y += (int)Math.Round(fBorderStyle.TopLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Top-right end of the top line.
        /// </summary>
        public PointF TopRightBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X
                    + fLogicalRectangle.Width, fLogicalRectangle.Location.Y);

                result.Y += (fBorderStyle.TopLine.Width / 2);

                return result;
            }
        }
            
        /// <summary>
        /// Top end of the left line.
        /// </summary>
        public Point LeftTopBorderPoint
        {
            get
            {
                Point result = new Point(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y);
                result.X += (int)Math.Round(fBorderStyle.LeftLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Top end of the left line.
        /// </summary>
        public PointF LeftTopBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y);
                result.X += fBorderStyle.LeftLine.Width / 2;

                return result;
            }
        }

        /// <summary>
        /// Bottom end of the left line.
        /// </summary>
        public Point LeftBottomBorderPoint
        {
            get
            {
                Point result = new Point(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y + fLogicalRectangle.Height - 1);
                result.X += (int)Math.Round(fBorderStyle.LeftLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Bottom end of the left line.
        /// </summary>
        public PointF LeftBottomBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y + fLogicalRectangle.Height);
                result.X += (fBorderStyle.LeftLine.Width / 2);

                return result;
            }
        }

        /// <summary>
        /// Top end of the right line.
        /// </summary>
        public Point RightTopBorderPoint
        {
            get
            {
                Point result = new Point(fLogicalRectangle.Location.X +
                    fLogicalRectangle.Width - 1, fLogicalRectangle.Location.Y);
                // The right and bottom lines move back inward, so the half width is subtracted.
                // For example, with right edge 99 and width 2, X becomes 98.
                result.X -= (int)Math.Round(fBorderStyle.RightLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Top end of the right line.
        /// </summary>
        public PointF RightTopBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X +
                    (float)fLogicalRectangle.Width, fLogicalRectangle.Location.Y);
                result.X -= (fBorderStyle.RightLine.Width / 2);

                return result;
            }
        }

        /// <summary>
        /// Bottom end of the right line.
        /// </summary>
        public Point RightBottomBorderPoint
        {
            get
            {
                Point result = new Point(fLogicalRectangle.Location.X
                    + fLogicalRectangle.Width - 1, fLogicalRectangle.Location.Y
                    + fLogicalRectangle.Height - 1);
                result.X -= (int)Math.Round(fBorderStyle.RightLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Bottom end of the right line.
        /// </summary>
        public PointF RightBottomBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X
                    + (float)fLogicalRectangle.Width, fLogicalRectangle.Location.Y
                    + fLogicalRectangle.Height);
                result.X -= (fBorderStyle.RightLine.Width / 2);

                return result;
            }
        }


        /// <summary>
        /// Left end of the bottom line.
        /// </summary>
        public Point BottomLeftBorderPoint
        {
            get
            {
                Point result = new Point(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y + fLogicalRectangle.Height - 1);
                result.Y -= (int)Math.Round(fBorderStyle.BottomLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Left end of the bottom line.
        /// </summary>
        public PointF BottomLeftBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X,
                    fLogicalRectangle.Location.Y + fLogicalRectangle.Height);
                result.Y -= (fBorderStyle.BottomLine.Width / 2);

                return result;
            }
        }

        /// <summary>
        /// Right end of the bottom line.
        /// </summary>
        public Point BottomRightBorderPoint
        {
            get
            {
                Point result = new Point(fLogicalRectangle.Location.X
                    + fLogicalRectangle.Width - 1, fLogicalRectangle.Location.Y
                    + fLogicalRectangle.Height - 1);
                result.Y -= (int)Math.Round(fBorderStyle.BottomLine.Width / 2f);

                return result;
            }
        }

        /// <summary>
        /// Right end of the bottom line.
        /// </summary>
        public PointF BottomRightBorderPointF
        {
            get
            {
                PointF result = new PointF(fLogicalRectangle.Location.X
                    + (float)fLogicalRectangle.Width, fLogicalRectangle.Location.Y
                    + fLogicalRectangle.Height);
                result.Y -= (fBorderStyle.BottomLine.Width / 2);

                return result;
            }
        }

        /// <summary>
        /// Gets the top-left corner.
        /// </summary>
        /// <remarks>
        /// This is the location of the rectangle.
        /// </remarks>
        public Point TopLeftCorner
        {
            get { return fLogicalRectangle.Location; }
        }

        /// <summary>
        /// Gets the top-right corner.
        /// </summary>
        /// <remarks>
        /// This is one pixel to the right of the right-most pixel.
        /// </remarks>
        public Point TopRightCorner
        {
            // The corners lie on the outer edge, one pixel past the last pixel, unlike the integer
            // border points above, which use Width - 1 and Height - 1.
            get { return new Point(fLogicalRectangle.Location.X + fLogicalRectangle.Width, 
                fLogicalRectangle.Location.Y); }
        }

        /// <summary>
        /// Gets the bottom-left corner.
        /// </summary>
        /// <remarks>
        /// This is the point one pixel lower than the bottom-most pixel.
        /// </remarks>
        public Point BottomLeftCorner
        {
            get { return new Point(fLogicalRectangle.Location.X,
                fLogicalRectangle.Location.Y + fLogicalRectangle.Height ); }
        }

        /// <summary>
        /// Gets the bottom-right corner.
        /// </summary>
        /// <remarks>
        /// This is the point one pixel to the right of and one pixel lower than the 
        /// bottom-right pixel.
        /// </remarks>
        public Point BottomRightCorner
        {
            get { return new Point(fLogicalRectangle.Location.X 
                + fLogicalRectangle.Width, fLogicalRectangle.Location.Y 
                + fLogicalRectangle.Height); }
        }
    }
}
