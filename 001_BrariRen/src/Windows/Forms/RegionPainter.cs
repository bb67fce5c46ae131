/*
 * Paints a WinForms control's region from a RegionStyle: a border made of four sides and four
 * corners, a solid or gradient background, and optionally rotated text, each clipped to the border
 * outline. The owner-and-style constructor ties the painter to one control and one style and
 * subscribes to the style's change events. Those events flag cached brushes for rebuilding and
 * refresh the owner so it repaints. Pens are cached by line-style code, the background brush by
 * bounds and back color, and the text brush by fore color; the painter owns all of them and
 * releases them in Dispose. The border outline comes from parallel corner and inset rules:
 * CreateBorderPath builds the clip shape and DrawBorder strokes the visible lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;

namespace BrariRen.Windows.Forms
{
	public class RegionPainter : IDisposable
	{
		/// <summary>
		/// The style every paint method reads. It is null only after the parameterless constructor,
		/// and the paint methods dereference it without a check.
		/// </summary>
		private RegionStyle regionStyle;
        private Control owner;

		/// <summary>
		/// Background fill, rebuilt by SetRectangle. It is null when the style's FillType is None,
		/// and ClipAndFillRegion then skips the fill.
		/// </summary>
		private Brush bkgndBrush;
		/// <summary>
		/// Back color the current bkgndBrush was built with. SetRectangle compares it with the
		/// style's BackColor to detect a change.
		/// </summary>
		private Color bkgndBrushForeColor = Color.Empty;
		/// <summary>
		/// Set by the fill-setting event so the next PaintBackground rebuilds the brush even when
		/// bounds and back color are unchanged, for example after only FadeColor or FillType
		/// changed.
		/// </summary>
		private bool recreateBkgndBrush = true;
        private SolidBrush textBrushForeColor;
        private Color textForeColor = Color.Empty;
        private bool recreateTextForeColor = true;
        /// <summary>
        /// Pens owned by this painter, keyed by the long from LineStyle.GetCode(). Styles with
        /// equal codes share one pen, and entries are released only in Dispose.
        /// </summary>
        private Hashtable Pens;
        /// <summary>
        /// Bounds the background brush was built for. A gradient brush spans exactly this
        /// rectangle, so a different rectangle forces a rebuild.
        /// </summary>
        private Rectangle BkndBrushBounds;
        /// <summary>
        /// Kept so Dispose can remove the same delegate instances that RegionStyleEvents added.
        /// </summary>
        private EventHandler borderSettingChanged, fillSettingChanged, textSettingChanged;

        /// <summary>
        /// Brings the brush up to date with the style's ForeColor before returning it. The painter
        /// still owns it and may dispose and replace it on a later color change, so callers should
        /// neither keep nor dispose it.
        /// </summary>
        public SolidBrush TextBrush
        {
            get
            {
                CreateTextForeColor();
                return textBrushForeColor;
            }
        }

		public RegionPainter()
		{
			// An empty color together with the set flag makes the first CreateTextForeColor or
			// SetRectangle call build its brush.
			bkgndBrushForeColor = Color.Empty;//Initialize so can check to see if we need to recreate later
			recreateBkgndBrush = true;
			textForeColor = Color.Empty;//Initialize so can check to see if we need to recreate later
			recreateTextForeColor = true;
			Pens = new Hashtable();
			BkndBrushBounds = Rectangle.Empty;
		}//Constructor

        /// <summary>
        /// Rejects a null owner or style before anything is stored or subscribed.
        /// </summary>
        public RegionPainter(Control owner, RegionStyle regionStyle) : this()
        {
            // owner is tested first, so when both arguments are null the exception names owner.
            string paramName = null;
			if (owner == null)
			{
                paramName = "owner";
			}
			else
			{
                if (regionStyle == null)
                {
                    paramName = "regionStyle";
                }
			}
            if (paramName != null)
			{
                throw new ArgumentNullException(paramName, Res.GetString(Res.InvalidNullArgument, paramName));
			}
			this.owner = owner;
			this.regionStyle = regionStyle;

            // The handlers capture this painter and its owner, so the style keeps both alive
            // until Dispose removes them.
            RegionStyleEvents();
        }//Constructor

        public void PaintBorder(Graphics graphics, bool printing, Rectangle bounds)
        {
		    // Strokes only when the style reports a visible border and the bounds have positive
		    // width and height; zero or negative sizes, such as bounds shrunk by SubtractMargins,
		    // draw nothing.
		    if (regionStyle.Border.HasVisibleBorder && bounds.Width > 0 && bounds.Height > 0)
			{
                DrawBorder(graphics, printing, bounds, regionStyle.Border);
            }
		}//PaintBorder

		public void PaintBackground(Graphics graphics, bool printing, Rectangle bounds)
		{
			// Must run before the fill. It rebuilds bkgndBrush when the bounds, back color or fill
			// flag changed, and may leave it null for FillType None.
			SetRectangle(bounds);

			ClipAndFillRegion(graphics, printing, bounds, bkgndBrush);
		}//PaintBackground

		/// <summary>
		/// Fills with the shared system gray brush instead of the style fill, so no brush is built
		/// or cached. The area is still clipped to the border outline.
		/// </summary>
		public void PaintBackgroundDim(Graphics graphics, bool printing, Rectangle bounds)
		{
			ClipAndFillRegion(graphics, printing, bounds, Brushes.Gray);
		}//PaintBackgroundDim

		private void ClipAndFillRegion(Graphics graphics, bool printing, Rectangle bounds, Brush brush)
		{
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                Region region = new Region(bounds);
                // Captured before ClipToBorder replaces the clip, and assigned back afterwards so
                // the caller's own clip is in force again when this returns.
                Region graphicsClip = graphics.Clip;
                Region borderClip = ClipToBorder(graphics, printing, bounds);
                if (brush != null)
                {
                    // Filling the whole bounds while clipped to the border path paints only the
                    // inside of the outline, so areas outside rounded or mitred corners stay
                    // unpainted.
                    graphics.FillRegion(brush, region);
                }
                region.Dispose();
                graphics.Clip = graphicsClip;
                graphicsClip.Dispose();
                borderClip.Dispose();
            }
		}//ClipAndFillRegion

		public Region ClipToBorder(Graphics graphics, bool printing, Rectangle bounds)
		{
			// Uses the style's own border settings for the outline.
			return ClipToBorder(graphics, printing, bounds, regionStyle.Border);
		}//ClipToBorder

		/// <summary>
		/// Assigning Clip replaces the current clip rather than intersecting with it. The returned
		/// region belongs to the caller, who restores the earlier clip and then disposes it, as
		/// ClipAndFillRegion and PaintText do.
		/// </summary>
		public Region ClipToBorder(Graphics graphics, bool printing, Rectangle bounds, BorderStyle borderStyle)
		{
            GraphicsPath borderPath = CreateBorderPath(graphics, printing, bounds, borderStyle);
			Region borderRegion = new Region(borderPath);
            borderPath.Dispose();
			graphics.Clip = borderRegion;
			return borderRegion;
		}//ClipToBorder

        /// <summary>
        /// Maps the nine-way ContentAlignment onto the two StringFormat axes. For example,
        /// MiddleRight gives Alignment Far and LineAlignment Center.
        /// </summary>
        public static void ApplyContentAlignmentToStringFormat(ContentAlignment contentAlignment, StringFormat stringFormat)
        {
            StringAlignment verticalAlignment, horizontalAlignment;
            TranslateAlignment(contentAlignment, out verticalAlignment, out horizontalAlignment);
            stringFormat.Alignment = horizontalAlignment;
            stringFormat.LineAlignment = verticalAlignment;
        }//ApplyContentAlignmentToStringFormat

        /// <summary>
        /// Text is clipped to the border outline like the background. The clip is restored even
        /// when text is null or empty, in which case nothing is drawn.
        /// </summary>
        public void PaintText(Control c, Graphics g, bool printing, Rectangle bounds, string text)
		{
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                Region graphicsClip = g.Clip;
                Region borderClip = ClipToBorder(g, printing, bounds);
                if (text != null && text.Length > 0)
                {
                    CreateTextForeColor();

                    // Saved so Restore below removes the rotation transforms and leaves later
                    // drawing unrotated.
                    GraphicsState gs = g.Save();

                    StringFormat sf = regionStyle.StringFormat;
                    // Right-to-left controls get DirectionRightToLeft added to the style's
                    // StringFormat before the text is laid out.
                    if (c.RightToLeft == RightToLeft.Yes)
                    {
                        sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }

                    RectangleF r = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                    // Rotates the drawing about the centre of the bounds, then swaps the layout
                    // box's width and height around that same centre. For example, bounds
                    // (0,0,100,40) have centre (50,20); difference is 50-20=30, so r becomes
                    // (30,-30,40,100), which after a 90 degree turn covers the original 100x40
                    // area. The swap happens for any non-zero angle.
                    if (regionStyle.TextRotation != 0)
                    {
                        float centerX = r.X + r.Width/2;
                        float centerY = r.Y + r.Height/2;
                        g.TranslateTransform(centerX, centerY);
                        g.RotateTransform(regionStyle.TextRotation);
                        g.TranslateTransform(-centerX, -centerY);

                        float swap = r.Width;
                        float difference = (swap / 2) - (r.Height/2);
                        r.Width = r.Height;
                        r.Height = swap;
                        r.X += difference;
                        r.Y -= difference;
                    }
                    // Uses textBrushForeColor directly; CreateTextForeColor above has just made it
                    // match the style's ForeColor.
                    g.DrawString(text, regionStyle.Font, textBrushForeColor, r, sf);

                    g.Restore(gs);
                }

                g.Clip = graphicsClip;
                graphicsClip.Dispose();
                borderClip.Dispose();
            }
		}//PaintText

		/// <summary>
		/// Insets each edge by its margin. For example, bounds (10,10,100,50) with margins left 2,
		/// top 3, right 4, bottom 5 give (12,13,94,42). Large margins can yield a zero or negative
		/// size, which the paint methods skip.
		/// </summary>
		public static Rectangle SubtractMargins(Rectangle bounds, Margins margins)
		{
			return new Rectangle(bounds.Left + margins.Left, bounds.Top + margins.Top, bounds.Width - margins.Right - margins.Left, bounds.Height - margins.Bottom - margins.Top);
		}//SubtractMargins

		/// <summary>
		/// Looks the pen up by the style's code and creates and stores one on the first miss. The
		/// returned pen belongs to the cache, so callers must not dispose it.
		/// </summary>
		protected Pen GetCachedPen(LineStyle lineStyle)
		{
			Pen pen = null;
			long lineKey = lineStyle.GetCode();
			if (Pens.ContainsKey(lineKey))
			{
				pen = (Pen)Pens[lineKey];
			}
			else
			{
				pen = CreatePenForLineStyle(lineStyle);
				Pens.Add(lineKey, pen);
			}//if key exists else
            return pen;
		}//GetCachedPen

		/// <summary>
		/// Builds a new pen on each call, without caching. The caller owns the result and must
		/// dispose it.
		/// </summary>
		public static Pen CreatePenForLineStyle(LineStyle lineStyle)
		{
			Pen pen = new Pen(lineStyle.Color, lineStyle.Width);
			pen.DashStyle = lineStyle.Style;
			pen.StartCap = lineStyle.StartCap;
			pen.EndCap = lineStyle.EndCap;
			pen.DashCap = lineStyle.DashCap;
			return pen;
		}//CreatePenForLineStyle

		/// <summary>
		/// Anything not in the right or centre column counts as Near horizontally, and anything not
		/// in the top or middle row counts as Far vertically. This covers the bottom row and any
		/// value outside the nine named ones.
		/// </summary>
		protected static void TranslateAlignment(ContentAlignment align, out StringAlignment verticalAlignment, out StringAlignment horizontalAlignment)
		{
            // set horizontal alignment
			if ((align == ContentAlignment.TopRight) || (align == ContentAlignment.MiddleRight) || (align == ContentAlignment.BottomRight))
			{
				horizontalAlignment = StringAlignment.Far;
			}
            else if ((align == ContentAlignment.TopCenter) || (align == ContentAlignment.MiddleCenter) || (align == ContentAlignment.BottomCenter))
			{
				horizontalAlignment = StringAlignment.Center;
			}
            else
			{
				horizontalAlignment = StringAlignment.Near;
			}//if (align)
            
            // set vertical alignment
			if ((align == ContentAlignment.TopLeft) || (align == ContentAlignment.TopCenter) || (align == ContentAlignment.TopRight))
			{
                verticalAlignment = StringAlignment.Near;
			}
            else if ((align == ContentAlignment.MiddleLeft) || (align == ContentAlignment.MiddleCenter) || (align == ContentAlignment.MiddleRight))
			{
				verticalAlignment = StringAlignment.Center;
			}
            else
			{
                verticalAlignment = StringAlignment.Far;
			}//if (align)
		}//TranslateAlignment

		/// <summary>
		/// Builds the closed outline that ClipToBorder uses. Sides are added clockwise from the
		/// top, each joined by an arc where a visible corner is Round.
		/// </summary>
		public GraphicsPath CreateBorderPath(Graphics g, bool printing, Rectangle rect, BorderStyle borders)
		{
			Pen p = null;

			//Get corners sizes.
			float cornerRadiusX, cornerRadiusY, cornerWidth, cornerHeight;

			//Normalize points.
            float top = rect.Top;
            float left = rect.Left;
            float right = rect.Right;
            float bottom = rect.Bottom;

			//Account for print scaling.
			float pOffset = 0f;
            float pWidth = 0f;
            float pPenOffset = 0f;

			//Handle top line.
			p = GetCachedPen(borders.TopLine);
			// pPenOffset is 1 for a screen pen of width 1 or less and 0 otherwise. It pulls the
			// right and bottom endpoints in by that amount.
			GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.TopLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			// A side runs to the rectangle's edge when the adjacent corner is Normal or its line
			// is invisible. Otherwise it stops one radius short so the corner piece can fill the
			// gap.
			float startLineLeft = borders.TopLeftCorner.CornerType == CornerType.Normal || borders.TopLeftCorner.LineStyle.Visible == false ? left : left + cornerRadiusX;
			GetCornerDimensions(borders.TopRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineLeft = borders.TopRightCorner.CornerType == CornerType.Normal || borders.TopRightCorner.LineStyle.Visible == false ? right - pPenOffset : right - cornerRadiusX - pPenOffset;

            //Handle right line.
            p = GetCachedPen(borders.RightLine);
            GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.TopRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineTop = borders.TopRightCorner.CornerType == CornerType.Normal || borders.TopRightCorner.LineStyle.Visible == false ? top : top + cornerRadiusY;
			GetCornerDimensions(borders.BottomRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineTop = borders.BottomRightCorner.CornerType == CornerType.Normal || borders.BottomRightCorner.LineStyle.Visible == false ? bottom - pPenOffset : bottom - cornerRadiusY - pPenOffset;

            //Handle bottom line.
            p = GetCachedPen(borders.BottomLine);
            GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.BottomRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineRight = borders.BottomRightCorner.CornerType == CornerType.Normal || borders.BottomRightCorner.LineStyle.Visible == false ? right - pPenOffset : right - cornerRadiusX - pPenOffset;
			GetCornerDimensions(borders.BottomLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineRight = borders.BottomLeftCorner.CornerType == CornerType.Normal || borders.BottomLeftCorner.LineStyle.Visible == false ? left : left + cornerRadiusX;

            //Handle left line.
            p = GetCachedPen(borders.LeftLine);
            GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.BottomLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineBottom = borders.BottomLeftCorner.CornerType == CornerType.Normal || borders.BottomLeftCorner.LineStyle.Visible == false ? bottom - pPenOffset : bottom - cornerRadiusY - pPenOffset;
			GetCornerDimensions(borders.TopLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineBottom = borders.TopLeftCorner.CornerType == CornerType.Normal || borders.TopLeftCorner.LineStyle.Visible == false ? top : top + cornerRadiusY;

			// GraphicsPath joins each added segment to the previous one's end with a straight
			// line. A visible Mitre corner adds no arc, so it becomes a diagonal cut between the
			// two shortened sides.
			GraphicsPath path = new GraphicsPath();
			//Handle top line.
			path.AddLine(startLineLeft, top, endLineLeft, top);

			//Handle top right corner.
			if (borders.TopRightCorner.LineStyle.Visible == true)
			{
				GetCornerDimensions(borders.TopRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
                if (borders.TopRightCorner.CornerType == CornerType.Round)
                {
                    if (cornerWidth > 0 && cornerHeight > 0)
                    {
                        // GDI+ angles run clockwise from the positive x axis with y pointing down,
                        // so starting at 270 and sweeping 90 goes from the top edge to the right
                        // edge. The box is twice the radius; for example, radius 5 gives a 10x10
                        // box. pPenOffset here still holds the value computed for the left side's
                        // pen.
                        path.AddArc(right - cornerWidth - pPenOffset, top, cornerWidth, cornerHeight, 270f, 90f);
                    }
                }
            }//If top right corner line style is visible

            //Handle right line.
            path.AddLine(right, startLineTop, right, endLineTop);

            //Handle bottom right corner.
            if (borders.BottomRightCorner.LineStyle.Visible == true)
            {
				GetCornerDimensions(borders.BottomRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
                if (borders.BottomRightCorner.CornerType == CornerType.Round)
                {
                    if (cornerWidth > 0 && cornerHeight > 0)
                    {
                        path.AddArc(right - cornerWidth - pPenOffset, bottom - cornerHeight - pPenOffset, cornerWidth, cornerHeight, 0, 90f);
                    }
                }
            }//If bottom right corner line style is visible

			//Handle bottom line.
			path.AddLine(startLineRight, bottom, endLineRight, bottom);

			//Handle bottom left corner.
			if (borders.BottomLeftCorner.LineStyle.Visible == true)
			{
				GetCornerDimensions(borders.BottomLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
                if (borders.BottomLeftCorner.CornerType == CornerType.Round)
                {
                    if (cornerWidth > 0 && cornerHeight > 0)
                    {
                        path.AddArc(left, bottom - cornerHeight - pPenOffset, cornerWidth, cornerHeight, 90f, 90f);
                    }
                }
            }//If bottom left corner line style is visible

            //Handle left line.
            path.AddLine(left, startLineBottom, left, endLineBottom);

            //Handle top left corner.
            if (borders.TopLeftCorner.LineStyle.Visible == true)
            {
				GetCornerDimensions(borders.TopLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
				if (borders.TopLeftCorner.CornerType == CornerType.Round)
                {
                    if (cornerWidth > 0 && cornerHeight > 0)
                    {
                        path.AddArc(left, top, cornerWidth, cornerHeight, 180f, 90f);
                    }
                }
            }//If top left corner line style is visible

			//Close
			path.CloseFigure();

			return path;
		}//CreateBorderPath

        /// <summary>
        /// On screen, a pen of width 1 or less gives width 1, offset 0 and pen offset 1. A wider
        /// pen, or any pen when printing, gives half its width for both and pen offset 0. For
        /// example, a 4 unit pen gives 2, 2 and 0.
        /// </summary>
        internal void GetPrintOffsetWidth(bool printing, Pen p, out float pOffset, out float pWidth, out float pPenOffset)
		{
			if (printing == false)
			{
				if (p.Width <= 1)
				{
					pWidth = 1f;
					pOffset = 0f;
					pPenOffset = 1f;
				}
                else
				{
					pWidth = p.Width/2;
					pOffset = p.Width/2;
					pPenOffset = 0f;
				}//if p.width <= 1 else
			}
			else
			{
				pWidth = p.Width/2;
				pOffset = p.Width/2;
				pPenOffset = 0f;
			}//if printing = false else
		}//GetPrintOffsetWidth

		/// <summary>
		/// Corner radii are stored as a size. Width and height are doubled because arcs are drawn
		/// inside the bounding box of the whole ellipse; for example, radii 6x4 give a 12x8 box.
		/// </summary>
		internal static void GetCornerDimensions(CornerStyle cornerStyle, out float cornerRadiusX, out float cornerRadiusY, out float cornerWidth, out float cornerHeight)
		{
			cornerRadiusX = cornerStyle.BorderCornerRadii.Width;
			cornerRadiusY = cornerStyle.BorderCornerRadii.Height;
			cornerWidth = 2*cornerStyle.BorderCornerRadii.Width;
			cornerHeight = 2*cornerStyle.BorderCornerRadii.Height;
		}//GetCornerDimensions

		/// <summary>
		/// Shrinks the arc's box by the full pen width, moving its top-left in by half, so the
		/// stroke stays inside the corner box. For example, a 4 unit pen turns (90,0,20,20) into
		/// (92,2,16,16). A 1 unit screen pen keeps the origin but shrinks the size by 1, giving
		/// (90,0,19,19).
		/// </summary>
		internal static void DrawArcl(Graphics g, bool printing, RectangleF arclBounds, Pen p, float startAngle, float sweepAngle)
		{
			float pWidth = 0f;
			
			if (printing == true || p.Width > 1)
			{
				pWidth = p.Width/2;
			}
            
			RectangleF r = new RectangleF(new PointF(arclBounds.Left + pWidth, arclBounds.Top + pWidth), arclBounds.Size - new SizeF(p.Width, p.Width));
			g.DrawArc(p, r, startAngle, sweepAngle);
		}//DrawArcl

        /// <summary>
        /// Strokes each visible side and corner in clockwise order. Every side is moved inward by
        /// its own pen's offsets so a thick stroke, centred on its line, stays inside rect.
        /// </summary>
        public void DrawBorder(Graphics g, bool printing, Rectangle rect, BorderStyle borders)
		{
            Pen p;
            //Get corners sizes.
            float cornerRadiusX;
            float cornerRadiusY;
            float cornerWidth;
            float cornerHeight;

            //Normalize points.
            float top = rect.Top;
            float left = rect.Left;
            float right = rect.Right;
            float bottom = rect.Bottom;

            //Account for print scaling.
            float pOffset;
            float pWidth;
            float pPenOffset;
			double mathAtan2;
			float mathSin;
			float mathCos;


			//Handle top line.
			p = GetCachedPen(borders.TopLine);
			GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.TopLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineLeft = borders.TopLeftCorner.CornerType == CornerType.Normal || borders.TopLeftCorner.LineStyle.Visible == false ? left : left + cornerRadiusX;
			GetCornerDimensions(borders.TopRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineLeft = borders.TopRightCorner.CornerType == CornerType.Normal || borders.TopRightCorner.LineStyle.Visible == false ? right : right - cornerRadiusX;
			// Each side's line position is fixed here with that side's pen. For rect (0,0,100,50)
			// with 1 unit screen pens, topY=0, rightX=99, bottomY=49 and leftX=0, because Right
			// and Bottom lie one past the last pixel. With 4 unit pens they become 2, 98, 48 and
			// 2.
			float topY = top + pOffset;

			//Handle right line.
			p = GetCachedPen(borders.RightLine);
			GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.TopRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineTop = borders.TopRightCorner.CornerType == CornerType.Normal || borders.TopRightCorner.LineStyle.Visible == false ? top : top + cornerRadiusY - pPenOffset;
			GetCornerDimensions(borders.BottomRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineTop = borders.BottomRightCorner.CornerType == CornerType.Normal || borders.BottomRightCorner.LineStyle.Visible == false ? bottom : bottom - cornerRadiusY;
			float rightX = right - pWidth;

			//Handle bottom line.
			p = GetCachedPen(borders.BottomLine);
			GetPrintOffsetWidth(printing,p , out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.BottomRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineRight = borders.BottomRightCorner.CornerType == CornerType.Normal || borders.BottomRightCorner.LineStyle.Visible == false ? right : right - cornerRadiusX;
			GetCornerDimensions(borders.BottomLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
            float endLineRight = borders.BottomLeftCorner.CornerType == CornerType.Normal || borders.BottomLeftCorner.LineStyle.Visible == false ? left : left + cornerRadiusX - pPenOffset;
			float bottomY = bottom - pWidth;

			//Handle left line.
			p = GetCachedPen(borders.LeftLine);
			GetPrintOffsetWidth(printing,p , out pOffset, out pWidth, out pPenOffset);

			GetCornerDimensions(borders.BottomLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float startLineBottom = borders.BottomLeftCorner.CornerType == CornerType.Normal || borders.BottomLeftCorner.LineStyle.Visible == false ? bottom : bottom - cornerRadiusY;
			GetCornerDimensions(borders.TopLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
			float endLineBottom = borders.TopLeftCorner.CornerType == CornerType.Normal || borders.TopLeftCorner.LineStyle.Visible == false ? top : top + cornerRadiusY;
			float leftX = left + pOffset;

			//Draw top line.
			if (borders.TopLine.Visible)
			{
				p = GetCachedPen(borders.TopLine);
                g.DrawLine(p, startLineLeft, topY, endLineLeft, topY);
            }//if visible

			//Handle top right corner.
			if (borders.TopRightCorner.LineStyle.Visible == true)
			{
				GetCornerDimensions(borders.TopRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
				p = GetCachedPen(borders.TopRightCorner.LineStyle);
				// Arcs start 5 degrees early and sweep 100, so each one runs 5 degrees past both
				// ends of its quarter circle.
				if (borders.TopRightCorner.CornerType == CornerType.Round && cornerWidth > 0 && cornerHeight > 0)
				{
					GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);
					//Ignore width because the width was causing the pen to go past the clipping area.
					DrawArcl(g, printing, new RectangleF(right - cornerWidth, top, cornerWidth, cornerHeight), p, 265f, 100f);	
				}//if rounded corner
				else if (borders.TopRightCorner.CornerType == CornerType.Mitre)
				{
					// Mitre corners recompute the half width from the corner's own pen. It is 0
					// for thin screen pens, so the diagonal joins the two line ends directly.
					pWidth = 0;
					if (printing == true || p.Width > 1)
					{
						pWidth = p.Width/2;
					}
					// The cut's angle comes from the corner radii, and half the pen width is split
					// along it to push the diagonal's ends outward. For example, rect
					// (0,0,100,50), radius 10 and 1 unit screen pens give endLineLeft 90, topY 0,
					// rightX 99 and startLineTop 10-1=9, so the line runs from (90,0) to (99,9).
					mathAtan2 = Math.Atan2(cornerRadiusY, cornerRadiusX);
					mathCos = pWidth * (float)Math.Cos(mathAtan2);
					mathSin = pWidth * (float)Math.Sin(mathAtan2);
					g.DrawLine(p, endLineLeft - mathSin, topY - (pWidth - mathCos), rightX + (pWidth - mathSin), startLineTop + mathCos);
				}
			}//If top right corner line style is visible

			//Draw right line.
            if (borders.RightLine.Visible)
            {
                p = GetCachedPen(borders.RightLine);
                g.DrawLine(p, rightX, startLineTop, rightX, endLineTop);
            }//if visible

			//Handle bottom right corner.
			if (borders.BottomRightCorner.LineStyle.Visible == true)
			{
				GetCornerDimensions(borders.BottomRightCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
				p = GetCachedPen(borders.BottomRightCorner.LineStyle);
				if (borders.BottomRightCorner.CornerType == CornerType.Round && cornerWidth > 0 && cornerHeight > 0)
				{
					// The offsets are refreshed from the corner's pen; DrawArcl itself only uses
					// its printing flag and pen width.
					GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);
					//Ignore width because the width was causing the pen to go past the clipping area.
					DrawArcl(g, printing, new RectangleF(right - cornerWidth, bottom - cornerHeight, cornerWidth, cornerHeight), p, 355f, 100f);
				}//If rounded corner.
				else if (borders.BottomRightCorner.CornerType == CornerType.Mitre)
				{
					pWidth = 0;
					if (printing == true || p.Width > 1)
					{
						pWidth = p.Width/2;
					}
					mathAtan2 = Math.Atan2(cornerRadiusY, cornerRadiusX);
					mathSin = pWidth * (float)Math.Sin(mathAtan2);
					mathCos = pWidth * (float)Math.Cos(mathAtan2);
					g.DrawLine(p, rightX + (pWidth - mathSin), endLineTop - mathCos, startLineRight - mathSin, bottomY + (pWidth - mathCos));
				}
			}//If bottom right corner line style is visible

			//Draw bottom line.
			if (borders.BottomLine.Visible)
            {
                p = GetCachedPen(borders.BottomLine);
                g.DrawLine(p, startLineRight, bottomY, endLineRight, bottomY);
            }//if visible

			//Handle bottom left corner.
			if (borders.BottomLeftCorner.LineStyle.Visible == true)
			{
				GetCornerDimensions(borders.BottomLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
				p = GetCachedPen(borders.BottomLeftCorner.LineStyle);
				if (borders.BottomLeftCorner.CornerType == CornerType.Round && cornerWidth > 0 && cornerHeight > 0)
				{
					GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);
					//Ignore width because the width was causing the pen to go past the clipping area.
					DrawArcl(g, printing, new RectangleF(left, bottom - cornerHeight, cornerWidth, cornerHeight), p, 85f, 100f);
				}//If rounded corner.
				else if (borders.BottomLeftCorner.CornerType == CornerType.Mitre)
				{
					pWidth = 0;
					if (printing == true || p.Width > 1)
					{
						pWidth = p.Width/2;
					}
					mathAtan2 = Math.Atan2(cornerRadiusY, cornerRadiusX);
					mathSin = pWidth * (float)Math.Sin(mathAtan2);
					mathCos = pWidth * (float)Math.Cos(mathAtan2);
					g.DrawLine(p, endLineRight + mathSin, bottomY + (pWidth - mathCos), leftX - (pWidth - mathSin), startLineBottom - mathCos);
				}
			}//If bottom left corner line style is visible

			//Draw left line.
            if (borders.LeftLine.Visible)
            {
                p = GetCachedPen(borders.LeftLine);
                g.DrawLine(p, leftX, startLineBottom, leftX, endLineBottom);
            }//if visible

			//Handle top left corner.
			if (borders.TopLeftCorner.LineStyle.Visible == true)
			{
				GetCornerDimensions(borders.TopLeftCorner, out cornerRadiusX, out cornerRadiusY, out cornerWidth, out cornerHeight);
				p = GetCachedPen(borders.TopLeftCorner.LineStyle);
				if (borders.TopLeftCorner.CornerType == CornerType.Round && cornerWidth > 0 && cornerHeight > 0)
				{
					GetPrintOffsetWidth(printing, p, out pOffset, out pWidth, out pPenOffset);
					//Ignore width because the width was causing the pen to go past the clipping area.
					DrawArcl(g, printing, new RectangleF(left, top, cornerWidth, cornerHeight), p, 175f, 100f);
				}//if rounded corner
				else if (borders.TopLeftCorner.CornerType == CornerType.Mitre)
				{
					pWidth = 0;
					if (printing == true || p.Width > 1)
					{
						pWidth = p.Width / 2;
					}
					mathAtan2 = Math.Atan2(cornerRadiusY, cornerRadiusX);
					mathSin = pWidth * (float)Math.Sin(mathAtan2);
					mathCos = pWidth * (float)Math.Cos(mathAtan2);
					g.DrawLine(p, leftX - (pWidth - mathSin), endLineBottom + mathCos, startLineLeft + mathSin, topY - (pWidth - mathCos));
				}
			}//If top left corner line style is visible
		}//DrawBorder

		internal static void DrawLine(string message, Graphics g, Pen p, float x, float y, float x2, float y2)
		{
			g.DrawLine(p, x, y, x2, y2);
		}//DrawLine

		/// <summary>
		/// Only the four gradient fill types have a matching LinearGradientMode. Any other value,
		/// such as Solid or None, throws. SetRectangle calls this only after ruling out None and
		/// Solid.
		/// </summary>
		internal static LinearGradientMode TranslateMode(FillType FillType)
		{
			LinearGradientMode mode;
			switch (FillType)
			{
				case FillType.BackwardDiagonal:
					mode = LinearGradientMode.BackwardDiagonal;
					break;
				case FillType.ForwardDiagonal:
					mode = LinearGradientMode.ForwardDiagonal;
					break;
				case FillType.Horizontal:
					mode = LinearGradientMode.Horizontal;
					break;
				case FillType.Vertical:
					mode = LinearGradientMode.Vertical;
					break;
				default:
					throw new InvalidCastException(Res.GetString(Res.ConvertToException, typeof(RegionPainter).Name, FillType.ToString(CultureInfo.InvariantCulture), typeof(LinearGradientMode).Name));
			}
			return mode;
		}//TranslateMode

		private void CreateTextForeColor()
		{
			// Rebuilds when flagged or when the style's ForeColor differs from the color the brush
			// was built with. The old brush is disposed first, so a previously returned TextBrush
			// must not be used afterwards.
			if (recreateTextForeColor || textForeColor != regionStyle.ForeColor)
			{
				if (textBrushForeColor != null)
				{
					textBrushForeColor.Dispose();
				}
				textForeColor = regionStyle.ForeColor;
				textBrushForeColor = new SolidBrush(regionStyle.ForeColor);
				recreateTextForeColor = false;
			}//if
		}//CreateTextForeColor

        private void SetRectangle(Rectangle rect)
		{
			// Any of three triggers rebuilds the brush: the fill flag, new bounds, or a new back
			// color. Changes to FadeColor or FillType alone are noticed only through the flag set
			// by the fill-setting event.
			if (recreateBkgndBrush || !rect.Equals(BkndBrushBounds) || bkgndBrushForeColor != regionStyle.BackColor)
			{
				bkgndBrushForeColor = regionStyle.BackColor;
				BkndBrushBounds = rect;
				recreateBkgndBrush = false;
				if (bkgndBrush != null)
				{
					bkgndBrush.Dispose();
				}
				// The stored bounds and color are updated before this return, so a FillType None
				// style keeps a null brush until one of the triggers fires again.
				if (regionStyle.FillType == FillType.None)
				{
					//There is no need to create a brush, or fill a rectangle, if there's no fill type.
					bkgndBrush = null;
					return;
				}
                else if (regionStyle.FillType == FillType.Solid)
                {
                    bkgndBrush = new SolidBrush(regionStyle.BackColor);
                }
                else
                {
				    // The gradient runs across exactly rect, which is why new bounds force a
				    // rebuild.
				    bkgndBrush = new LinearGradientBrush(rect,
					    regionStyle.BackColor, regionStyle.FadeColor,
					    TranslateMode(regionStyle.FillType));
                }
			}//if
		}//SetRectangle

        /// <summary>
        /// Each handler is stored in its field as it is subscribed, so Dispose can unsubscribe the
        /// same instance.
        /// </summary>
        private void RegionStyleEvents()
        {
            // Only repaints. Pens are looked up by the line style's code on every draw, so no
            // cached state is reset here.
            regionStyle.BorderSettingChanged += borderSettingChanged = delegate(object sender, EventArgs e) {
                //Refresh the owner to refresh redraw the border.
                this.owner.Refresh();
            };

            regionStyle.FillSettingChanged += fillSettingChanged = delegate(object sender, EventArgs e) {
                //Tell the background to use a freshly created fill.
                recreateBkgndBrush = true;

                //Refresh the owner to refresh redraw the border.
                //and to give the border a chance to get a fresh fill.
                this.owner.Refresh();
            };

            regionStyle.TextSettingChanged += textSettingChanged = delegate(object sender, EventArgs e) {
                // Unlike the fill brush, the text brush is rebuilt immediately, so TextBrush
                // already reflects the new color before the repaint.
                recreateTextForeColor = true;
                CreateTextForeColor();

                //Refresh the owner to refresh redraw the border.
                //and to give the border a chance to get a fresh fill.
                this.owner.Refresh();
            };
        }//RegionStyleEvents

        /// <summary>
        /// Releases the background brush, every cached pen and the text brush, and leaves the
        /// style's events.
        /// </summary>
        public void Dispose()
		{
			// regionStyle is null only after the parameterless constructor, which subscribes
			// nothing.
			if (regionStyle != null)
			{
				regionStyle.BorderSettingChanged -= borderSettingChanged;
				regionStyle.FillSettingChanged -= fillSettingChanged;
				regionStyle.TextSettingChanged -= textSettingChanged;
			}

			if (bkgndBrush != null)
			{
				bkgndBrush.Dispose();
			}//if

			if (Pens != null)
			{
				// Each distinct code holds one pen, so every cached pen is disposed exactly once
				// here.
				foreach (long lineKey in Pens.Keys)
				{
					Pen p = (Pen)Pens[lineKey];
					p.Dispose();
				}
			}

			if (textBrushForeColor != null)
			{
				textBrushForeColor.Dispose();
			}
		}//Dispose
	}//RegionPainter
}//BrariRen.Windows.Forms
