/*
 * Checks PrintDataTable printing a DataTable or a sorted DataView with a TableStyle. It covers a
 * header row on every page, alternating row styles, a per-row change made in BeginRow and a column
 * mapping, plus Measure and the DataSource checks. Its internal helpers build the adapter, sample
 * data and style and print any PrintDocument to numbered PNGs in a new temp folder;
 * PrintChainManagerTests uses them too.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using BrariRen.Printing;
using BrariRen.Windows.Forms;
using Xunit;
using BorderStyle = BrariRen.Windows.Forms.BorderStyle;
using RowStyle = BrariRen.Windows.Forms.RowStyle;

namespace BrariRen.Tests
{
    public class PrintDataTableTests
    {
        internal static PrintDataTable NewPrintDataTable(IContainer container)
        {
            // The adapter is built inside a TrialDialogs scope, the object the licensing tests use
            // to capture trial dialogs.
            using (new TrialDialogs())
                return new PrintDataTable(container);
        }

        /// <summary>
        /// Row i holds Id i, "Customer i" and an Amount of i × 1.5, so row 4 has 6.0.
        /// </summary>
        internal static DataTable Orders(int rows)
        {
            DataTable table = new DataTable("Orders");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Customer", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            for (int i = 1; i <= rows; i++)
                table.Rows.Add(i, "Customer " + i, i * 1.5m);
            return table;
        }

        /// <summary>
        /// Header, alternating row styles in a 14 pt font, and a mapping that gives the last
        /// column its own style: 60 rows take several pages.
        /// </summary>
        internal static TableStyle Striped()
        {
            Font font = new Font("Arial", 14f);
            BorderStyle none = BorderStyle.BorderNone();
            // The header fills cells navy with white text, the colour the page checks look for at
            // the top of each page.
            RowStyle header = new RowStyle(new CellStyle("", font, Color.Navy, Color.White, none), null, null, null);
            CellStyle amount = new CellStyle("amount", font, Color.LightGreen, Color.Black, none);
            // Index 0 counted from the right is the last column, Amount, and the name links it to
            // the CellStyle called "amount" given to each data row.
            CellStyleMapping last = new CellStyleMapping(0, ColumnIndexNumbering.FromRight, "amount");
            RowStyle odd = new RowStyle(new CellStyle("", font, Color.White, Color.Black, none), null, new[] { amount }, new[] { last });
            RowStyle even = new RowStyle(new CellStyle("", font, Color.LightBlue, Color.Black, none), null, new[] { amount }, new[] { last });
            // Rows are listed header, odd, even; the column widths 80 + 200 + 100 give the table's
            // 380 width.
            return new TableStyle("striped", new[] { header, odd, even }, new[] {
                new BrariRen.Windows.Forms.ColumnHeader("Id", 80), new BrariRen.Windows.Forms.ColumnHeader("Customer", 200), new BrariRen.Windows.Forms.ColumnHeader("Amount", 100) },
                null, false, true);
        }

        internal static string Print(PrintDocument document)
        {
            // Each print gets a new folder, which lets Pages count every .Png in it as a page of
            // this job only.
            string stem = Path.Combine(Ui.TempFolder(), "page");
            document.PrintController = new FilePrintController(stem, ImageFormat.Png);
            document.Print();
            return stem;
        }

        internal static int Pages(string stem)
        {
            return Directory.GetFiles(Path.GetDirectoryName(stem), "*.Png").Length;
        }

        [Fact]
        public void PrintsATableAndASortedViewOverSeveralPages()
        {
            PrintDataTable print = NewPrintDataTable(null);
            DataTable orders = Orders(60);
            print.TableStyle = Striped();
            int rowsSeen = 0;
            print.BeginRow += e =>
            {
                rowsSeen++;
                Assert.Same(print, e.Sender);
                // Zero-based row indexes 4, 9, 14 and so on, one row in each five, are drawn
                // yellow. The style is cloned first so the shared odd or even style stays
                // unchanged.
                if (e.RowIndex % 5 == 4)
                {
                    RowStyle yellow = (RowStyle)e.RowStyle.Clone();
                    yellow.CellStyleDefault.BackColor = Color.Yellow;
                    e.RowStyle = yellow;
                }
            };

            // The second source is a view sorted by Id descending, printed through the same
            // adapter and event handler.
            foreach (object source in new object[] { orders, new DataView(orders, "", "Id DESC", DataViewRowState.CurrentRows) })
            {
                print.DataSource = source;
                string stem = Print(print);
                int pages = Pages(stem);
                Assert.True(pages >= 2, pages + " pages");
                // The count is reset after each source and must reach at least 60, not exactly 60.
                Assert.True(rowsSeen >= 60);
                rowsSeen = 0;

                for (int p = 1; p <= pages; p++)
                {
                    using (Bitmap page = new Bitmap(stem + p + ".Png"))
                    {
                        // Every page opens with the navy header row.
                        Assert.True(Ui.Near(page.GetPixel(105, 105), Color.Navy, 30), "header on page " + p);
                        // x 100 to 180 is the 80-wide Id column at the left margin.
                        Assert.True(Ui.Count(page, new Rectangle(100, 100, 80, 1000), Color.LightBlue) > 200, "alternate rows on page " + p);
                        Assert.True(Ui.Count(page, new Rectangle(100, 100, 80, 1000), Color.Yellow) > 50, "every fifth row on page " + p);
                        // The Amount column spans x 380 to 480 (100 + 80 + 200), and y starts at
                        // 130 to skip the header row.
                        Assert.True(Ui.Count(page, new Rectangle(385, 130, 90, 900), Color.LightGreen) > 200, "mapped last column on page " + p);
                    }
                }
            }
        }

        [Fact]
        public void MeasureGivesTheWholeTable()
        {
            PrintDataTable print = NewPrintDataTable(null);
            print.DataSource = Orders(60);
            print.TableStyle = Striped();
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Size size = print.Measure(g);
                // The width is the sum of the column widths: 80 + 200 + 100 = 380.
                Assert.Equal(380, size.Width);
                // Each row is the font height plus 1, and 61 rows are the header plus 60 data
                // rows; a height of 22 gives rows of 23 and a total of 1403.
                int row = (int)new Font("Arial", 14f).GetHeight(g) + 1;
                Assert.Equal(61 * row, size.Height);
            }
        }

        [Fact]
        public void DataSourceMustBeATableOrAViewAndBeSet()
        {
            PrintDataTable print = NewPrintDataTable(null);
            // A DataSet is rejected with an ArgumentException naming DataSource.
            ArgumentException wrong = Assert.Throws<ArgumentException>(() => print.DataSource = new DataSet());
            Assert.Equal("DataSource", wrong.ParamName);

            // Printing with no DataSource set throws a NullReferenceException carrying this
            // message.
            NullReferenceException unset = Assert.Throws<NullReferenceException>(() => Print(print));
            Assert.Equal("The DataSource property of BrariRen.Windows.Forms.PrintDataTable must be set.", unset.Message);
        }
    }
}
