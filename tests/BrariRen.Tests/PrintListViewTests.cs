/*
 * Tests PrintListView, which prints a ListView as a table, using the shared print helper and its
 * page images. Orders builds a details-view list whose last-added column is displayed first. This
 * lets the tests tell display order from added order, both on the page and in the style and
 * DataTable built from the list. The tests cover the inferred look, a custom style with its own or
 * the list's widths, a list without a header, the conversion helpers and the unset-control error.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using Xunit;
using ColumnHeader = BrariRen.Windows.Forms.ColumnHeader;

namespace BrariRen.Tests
{
    public class PrintListViewTests
    {
        internal static PrintListView NewPrintListView()
        {
            // The print component is constructed inside a TrialDialogs scope that is disposed as
            // soon as the constructor returns.
            using (new TrialDialogs())
                return new PrintListView();
        }

        /// <summary>
        /// Four columns A..D of widths 60, 70, 80, 90, with D moved to the front, and 40 items.
        /// </summary>
        internal static ListView Orders()
        {
            ListView list = new ListView();
            list.Name = "orders";
            list.View = View.Details;
            list.GridLines = true;
            list.Columns.Add("A", 60);
            list.Columns.Add("B", 70);
            list.Columns.Add("C", 80, HorizontalAlignment.Right);
            list.Columns.Add("D", 90);
            // Moving D to display index 0 makes the display order D, A, B, C, while Columns and
            // each item's subitems stay in the order A, B, C, D. The displayed widths then run 90,
            // 60, 70, 80, so grid lines fall at 100+90 = 190 and 190+60 = 250.
            list.Columns[3].DisplayIndex = 0;
            for (int i = 1; i <= 40; i++)
                list.Items.Add(new ListViewItem(new[] { "a" + i, "b" + i, "c" + i, "d" + i }));
            return list;
        }

        /// <summary>
        /// Counts light-gray pixels in a one-pixel-wide strip from y 140 to 339, below the header
        /// row. A vertical grid line fills nearly all 200 of them.
        /// </summary>
        private static int LightGrayAt(Bitmap page, int x)
        {
            return Ui.Count(page, new Rectangle(x, 140, 1, 200), Color.LightGray, 5);
        }

        [Fact]
        public void PrintsTheListViewInferredCustomAndWithItsOwnWidths()
        {
            PrintListView print = NewPrintListView();
            print.ListViewControl = Orders();

            // Inferred: the control-coloured header, then grid lines after D (90) and A (60).
            string stem = PrintDataTableTests.Print(print);
            Assert.Equal(1, PrintDataTableTests.Pages(stem));
            // The right-aligned column C must not leave the shared default format right-aligned.
            Assert.Equal(StringAlignment.Near, StringFormat.GenericDefault.Alignment);
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // The point 130,104 lies inside the header row, just under the top margin.
                Assert.True(Ui.Near(page.GetPixel(130, 104), SystemColors.Control, 5), "header");
                Assert.True(LightGrayAt(page, 190) > 150, "grid line after D");
                Assert.True(LightGrayAt(page, 250) > 150, "grid line after A");
                // x 160 is where A would end (100 + 60) if the columns printed in added order.
                Assert.True(LightGrayAt(page, 160) < 100, "no grid line where A would end");
            }

            // Custom: the style's own look and column widths (80, 200, 100), snapped to the data.
            print.CustomStyle = true;
            print.TableStyle = PrintDataTableTests.Striped();
            stem = PrintDataTableTests.Print(print);
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                Assert.True(Ui.Near(page.GetPixel(130, 104), Color.Navy, 30), "custom header");
                Assert.True(Ui.Count(page, new Rectangle(480, 150, 6, 1), Color.LightGreen) > 0);
            }

            // Custom look with the ListView's widths: the last (mapped) column ends at 100 + 300.
            print.CustomColumnWidths = false;
            stem = PrintDataTableTests.Print(print);
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                Assert.True(Ui.Near(page.GetPixel(395, 150), Color.LightGreen, 30), "mapped last column");
                Assert.False(Ui.Near(page.GetPixel(405, 150), Color.LightGreen, 30), "table ends after 300");
            }
        }

        [Fact]
        public void WithoutAHeaderTheFirstRowOpensThePage()
        {
            PrintListView print = NewPrintListView();
            ListView list = Orders();
            list.HeaderStyle = ColumnHeaderStyle.None;
            print.ListViewControl = list;
            string stem = PrintDataTableTests.Print(print);
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // With no header, no control-coloured pixels appear at the top, and the first
                // item's text starts right at the margin.
                Assert.Equal(0, Ui.Count(page, new Rectangle(101, 101, 300, 10), SystemColors.Control, 5));
                Assert.True(Ui.Ink(page, new Rectangle(101, 101, 80, 14)) > 10, "first item at the top");
            }
        }

        [Fact]
        public void StyleAndDataTableFromTheListView()
        {
            PrintListView print = NewPrintListView();
            ListView list = Orders();

            // The style is named after the list, in parentheses, and lists its columns in display
            // order. C's right alignment moves with it to index 3.
            TableStyle style = print.CreateTableStyleFromListView(list);
            Assert.Equal("(orders)", style.Name);
            Assert.Equal(new[] { "D", "A", "B", "C" }, new[] { style.Columns[0].Text, style.Columns[1].Text, style.Columns[2].Text, style.Columns[3].Text });
            Assert.Equal(HorizontalAlignment.Right, style.Columns[3].TextAlignment);

            // true builds the columns in display order and false in added order. Row 6 is the
            // seventh item in both cases.
            DataTable ordered = print.CreateDataTableFromListView(list, true);
            Assert.Equal(40, ordered.Rows.Count);
            Assert.Equal("D", ordered.Columns[0].ColumnName);
            Assert.Equal(new object[] { "d7", "a7", "b7", "c7" }, ordered.Rows[6].ItemArray);
            DataTable asAdded = print.CreateDataTableFromListView(list, false);
            Assert.Equal(new object[] { "a7", "b7", "c7", "d7" }, asAdded.Rows[6].ItemArray);

            // A null list passed in gives an ArgumentNullException, while printing with
            // ListViewControl unset gives a NullReferenceException with its own message.
            Assert.Throws<ArgumentNullException>(() => print.CreateTableStyleFromListView(null));
            NullReferenceException unset = Assert.Throws<NullReferenceException>(() => PrintDataTableTests.Print(print));
            Assert.Equal("The ListViewControl property of BrariRen.Windows.Forms.PrintListView must be set.", unset.Message);
        }
    }
}
