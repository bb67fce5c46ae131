/*
 * Paints a DataGrid by hand from its properties and its bound list. After moving to bounds, it
 * fills the background, draws the border, clips to the area inside it and draws the caption band.
 * Rows come from the CurrencyManager for the grid's DataSource and DataMember. Column headers,
 * widths, alignments and property descriptors are gathered into parallel lists, from a matching
 * table style or from the list's properties. DrawRow then draws the header row and the data rows
 * until the area is full, and DrawCell fills and writes each cell.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariRen.Printing
{
    /// <summary>
    /// Draws the whole of a DataGrid from its own state: background, border, caption, column headers
    /// and the rows that fit, with row headers and grid lines, in the grid's fonts and colours. Its
    /// children are part of that drawing.
    /// </summary>
    public class PrintMethodPrint_DataGrid : PrintMethodBase
    {
        protected override void InitializeKnownTypes()
        {
            this.SupportedOptionsMapper.DefaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle
                | PrintMethodOptions.CanPrintNonVisualStyle
                | PrintMethodOptions.RequiresVisibleControl
                | PrintMethodOptions.RequiresPrintChildren;
            this.AddSupportedType(typeof(DataGrid));
        }

        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            ValidateControl(control, printFlags, true);
            DataGrid grid = (DataGrid)control;

            GraphicsContainer container = graphics.BeginContainer();
            graphics.TranslateTransform(bounds.X, bounds.Y);
            try
            {
                using (Brush background = new SolidBrush(grid.BackgroundColor))
                    graphics.FillRectangle(background, 0, 0, grid.Width, grid.Height);
                PrintBorder(graphics, grid, grid.BorderStyle, Size.Empty);

                // The inset is the border's width: 2 px for Fixed3D, 1 px for FixedSingle, 0
                // otherwise. Example: a 200×100 grid with Fixed3D gets an area of (2, 2, 196, 96).
                int inset = grid.BorderStyle == BorderStyle.Fixed3D ? 2 : grid.BorderStyle == BorderStyle.FixedSingle ? 1 : 0;
                Rectangle area = Rectangle.Inflate(new Rectangle(Point.Empty, grid.Size), -inset, -inset);
                // The clip keeps the caption, the rows and columns wider than the grid inside the
                // border. It goes away with the container.
                graphics.IntersectClip(area);
                int top = area.Top;

                if (grid.CaptionVisible)
                {
                    // The caption is the caption font's height plus 6 px of padding.
                    Rectangle caption = new Rectangle(area.Left, top, area.Width, grid.CaptionFont.Height + 6);
                    DrawCell(graphics, caption, grid.CaptionText, grid.CaptionFont, grid.CaptionBackColor, grid.CaptionForeColor, HorizontalAlignment.Left, grid.RightToLeft);
                    top = caption.Bottom;
                }

                CurrencyManager rows = null;
                // Without a DataSource or BindingContext, only the background, border and caption
                // print. The return still runs the finally.
                if (grid.DataSource != null && grid.BindingContext != null)
                {
                    rows = (CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember];
                }
                if (rows == null)
                {
                    return;
                }

                // The columns: the table style's, when the grid has one for this list, else one
                // for each property.
                ArrayList headers = new ArrayList(), widths = new ArrayList(), alignments = new ArrayList(), values = new ArrayList();
                // The four lists are parallel, so index i in each describes column i. DrawRow
                // reads them by that index.
                PropertyDescriptorCollection properties = rows.GetItemProperties();
                ITypedList typed = rows.List as ITypedList;
                // A table style is looked up only when the list is an ITypedList, keyed by its
                // list name. Otherwise tableStyle stays null and the property columns below are
                // used.
                DataGridTableStyle tableStyle = typed != null ? grid.TableStyles[typed.GetListName(null)] : null;
                if (tableStyle != null && tableStyle.GridColumnStyles.Count > 0)
                {
                    foreach (DataGridColumnStyle column in tableStyle.GridColumnStyles)
                    {
                        headers.Add(column.HeaderText);
                        widths.Add(column.Width);
                        alignments.Add(column.Alignment);
                        // Mapping names are matched ignoring case. A name with no matching
                        // property puts null in values, and that column prints empty.
                        values.Add(properties.Find(column.MappingName, true));
                    }
                }
                else
                {
                    foreach (PropertyDescriptor property in properties)
                    {
                        headers.Add(property.Name);
                        // Without a style, every property becomes a column headed by its name,
                        // with the grid's PreferredColumnWidth and left alignment.
                        widths.Add(grid.PreferredColumnWidth);
                        alignments.Add(HorizontalAlignment.Left);
                        values.Add(property);
                    }
                }

                // A width of 0 makes DrawRow skip the row header cell and start the columns at
                // area.Left.
                int rowHeaderWidth = grid.RowHeadersVisible ? grid.RowHeaderWidth : 0;
                if (grid.ColumnHeadersVisible)
                {
                    // The header row is the header font's height plus 6 px, like the caption.
                    int height = grid.HeaderFont.Height + 6;
                    DrawRow(graphics, grid, area.Left, top, height, rowHeaderWidth, headers, widths, alignments, grid.HeaderFont, grid.HeaderBackColor, grid.HeaderForeColor);
                    top += height;
                }

                // Rows stop once top reaches area.Bottom, so the last row can run past it and is
                // cut by the clip. Example: with the bottom at 98, top at 90 and rows of 16 px,
                // that row is drawn down to 106 and clipped at 98.
                for (int row = 0; row < rows.Count && top < area.Bottom; row++)
                {
                    object item = rows.List[row];
                    ArrayList texts = new ArrayList();
                    foreach (PropertyDescriptor value in values)
                    {
                        // A missing descriptor gives an empty cell, and so does a null value
                        // through Convert.ToString.
                        texts.Add(value == null ? "" : Convert.ToString(value.GetValue(item)));
                    }
                    // Row 0 is the first row, so the second, fourth and later even-numbered rows
                    // use AlternatingBackColor.
                    Color back = row % 2 == 1 ? grid.AlternatingBackColor : grid.BackColor;
                    DrawRow(graphics, grid, area.Left, top, grid.PreferredRowHeight, rowHeaderWidth, texts, widths, alignments, grid.Font, back, grid.ForeColor);
                    top += grid.PreferredRowHeight;
                }
            }
            finally
            {
                graphics.EndContainer(container);
            }
        }

        /// <summary>
        /// Draws one row: its row header cell, then a cell for each column, with grid lines.
        /// </summary>
        private void DrawRow(Graphics graphics, DataGrid grid, int left, int top, int height, int rowHeaderWidth,
            ArrayList texts, ArrayList widths, ArrayList alignments, Font font, Color back, Color fore)
        {
            if (rowHeaderWidth > 0)
            {
                // The row header cell has no text and the header colours, and gets a raised inner
                // 3D edge.
                DrawCell(graphics, new Rectangle(left, top, rowHeaderWidth, height), "", font, grid.HeaderBackColor, grid.HeaderForeColor, HorizontalAlignment.Left, grid.RightToLeft);
                ControlPaint.DrawBorder3D(graphics, new Rectangle(left, top, rowHeaderWidth, height), Border3DStyle.RaisedInner);
            }

            // x advances by each cell's width, so cells touch. Example: with left at 2, a 35 px
            // row header and widths of 75, cells start at 37 and 112.
            int x = left + rowHeaderWidth;
            for (int i = 0; i < texts.Count; i++)
            {
                // widths and alignments must hold at least as many entries as texts; both are
                // built per column above.
                Rectangle cell = new Rectangle(x, top, (int)widths[i], height);
                DrawCell(graphics, cell, (string)texts[i], font, back, fore, (HorizontalAlignment)alignments[i], grid.RightToLeft);
                // Grid lines are drawn only for the Solid style, on the cell's own right and
                // bottom pixels (Right-1, Bottom-1). The next cell starts at cell.Right and leaves
                // them intact.
                if (grid.GridLineStyle == DataGridLineStyle.Solid)
                {
                    using (Pen line = new Pen(grid.GridLineColor))
                    {
                        graphics.DrawLine(line, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom - 1);
                        graphics.DrawLine(line, cell.Left, cell.Bottom - 1, cell.Right - 1, cell.Bottom - 1);
                    }
                }
                x = cell.Right;
            }
        }

        private void DrawCell(Graphics graphics, Rectangle cell, string text, Font font, Color back, Color fore, HorizontalAlignment alignment, RightToLeft rightToLeft)
        {
            using (Brush backBrush = new SolidBrush(back))
                graphics.FillRectangle(backBrush, cell);
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush foreBrush = new SolidBrush(fore))
            {
                format.Alignment = ToStringAlignment(RtlTranslateHorizontal(alignment, rightToLeft));
                format.LineAlignment = StringAlignment.Center;
                // Text is inset 2 px on each side, kept to one line, and cut with an ellipsis when
                // it is longer than the cell.
                format.Trimming = StringTrimming.EllipsisCharacter;
                graphics.DrawString(text, font, foreBrush, Rectangle.Inflate(cell, -2, 0), format);
            }
        }
    }
}
