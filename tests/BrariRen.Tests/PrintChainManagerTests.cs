/*
 * Checks PrintChainManager, which prints a list of adapters as one job. With flowing on, each next
 * document starts Gap below the previous one on the same page; otherwise it starts a new page. A
 * first document cancelled at BeginPrint ends the job, and a next document with no room for the
 * gap or its header moves to the next page. The tests build, print and count pages with the
 * helpers of PrintDataTableTests, PrintListViewTests and PrintRichTextBoxTests.
 */
using System.Collections.Generic;
using System.Drawing;
using BrariRen.Windows.Forms;
using Xunit;

namespace BrariRen.Tests
{
    public class PrintChainManagerTests
    {
        [Fact]
        public void ChainsATableAndAListViewFlowingOrPageByPage()
        {
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            table.DataSource = PrintDataTableTests.Orders(10);
            table.TableStyle = PrintDataTableTests.Striped();
            PrintListView list = PrintListViewTests.NewPrintListView();
            list.ListViewControl = PrintListViewTests.Orders();
            int tableHeight;
            // The table is measured on a scratch bitmap's Graphics to predict where the next
            // document should start.
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
                tableHeight = table.Measure(g).Height;

            PrintChainManager chain = new PrintChainManager();
            chain.Documents.Add(table);
            chain.Documents.Add(list);
            chain.Gap = 30;
            List<string> events = new List<string>();
            // The events record the active document's index with the page number, and each
            // finished page, so their order can be compared as strings.
            chain.DocumentChanged += delegate { events.Add("document " + chain.Documents.IndexOf(chain.ActiveDocument) + " on page " + chain.PageNumber); };
            chain.PrintPageComplete += delegate { events.Add("page " + chain.PageNumber + " complete"); };

            // Flowing: the ListView's header starts Gap below the table, on the same page.
            string stem = PrintDataTableTests.Print(chain);
            Assert.Equal(new[] { "document 0 on page 1", "document 1 on page 1", "page 1 complete" }, events.ToArray());
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // 100 is the default top margin; for a table 200 high and a Gap of 30 the list
                // starts at 330, so 320 should be blank and 334 the header colour.
                int listTop = 100 + tableHeight + chain.Gap;
                Assert.True(Ui.Near(page.GetPixel(130, listTop - 10), Color.White, 5), "the gap");
                Assert.True(Ui.Near(page.GetPixel(130, listTop + 4), SystemColors.Control, 5), "the ListView header");
            }

            // Not flowing: the ListView starts a new page.
            events.Clear();
            chain.FlowDocuments = false;
            stem = PrintDataTableTests.Print(chain);
            // Document 1 is still reported on page 1, followed by the completion of page 1 and
            // then page 2, while its output opens page 2.
            Assert.Equal(new[] { "document 0 on page 1", "document 1 on page 1", "page 1 complete", "page 2 complete" }, events.ToArray());
            Assert.Equal(2, PrintDataTableTests.Pages(stem));
            using (Bitmap page = new Bitmap(stem + "2.Png"))
                Assert.True(Ui.Near(page.GetPixel(130, 104), SystemColors.Control, 5), "the ListView header opens page 2");

            // A first document that cancels as it begins stops the job, though it spans pages.
            PrintDataTable cancelling = PrintDataTableTests.NewPrintDataTable(null);
            cancelling.DataSource = PrintDataTableTests.Orders(60);
            cancelling.TableStyle = PrintDataTableTests.Striped();
            // Cancelling at BeginPrint leaves no PNG files at all, though 60 rows would fill
            // several pages.
            cancelling.BeginPrint += (sender, e) => e.Cancel = true;
            PrintChainManager cancelled = new PrintChainManager();
            cancelled.Documents.Add(cancelling);
            Assert.Equal(0, PrintDataTableTests.Pages(PrintDataTableTests.Print(cancelled)));
        }

        [Fact]
        public void WithNoRoomForTheGapOrTheHeaderTheNextDocumentStartsOnTheNextPage()
        {
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            table.DataSource = PrintDataTableTests.Orders(30);
            table.TableStyle = PrintDataTableTests.Striped();
            PrintRichTextBox notes = PrintRichTextBoxTests.NewPrintRichTextBox();
            notes.RichTextBoxControl = PrintRichTextBoxTests.Letter(1);
            PrintListView list = PrintListViewTests.NewPrintListView();
            list.ListViewControl = PrintListViewTests.Orders();
            int tableBottom;
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
                tableBottom = 100 + table.Measure(g).Height;
            PrintChainManager chain = new PrintChainManager();
            // The rows end 36 above the bottom margin.
            chain.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(100, 100, 100, 1169 - tableBottom - 36);
            chain.Documents.Add(table);

            // Less than the Gap is left for the notes; then more, but too little for the
            // ListView's header.
            foreach (PrintAdapter next in new PrintAdapter[] { notes, list })
            {
                chain.Documents.Add(next);
                // A Gap of 40 does not fit in the 36 left for the notes; 26 fits and leaves 10,
                // which the test takes as too little for the ListView header.
                chain.Gap = next == notes ? 40 : 26;
                string stem = PrintDataTableTests.Print(chain);
                using (Bitmap page = new Bitmap(stem + "1.Png"))
                    Assert.Equal(0, Ui.Ink(page, new Rectangle(0, tableBottom + 2, 827, 1169 - tableBottom - 2)));
                using (Bitmap page = new Bitmap(stem + "2.Png"))
                    Assert.True(next == notes ? Ui.Count(page, new Rectangle(450, 99, 100, 3), Color.Black, 10) >= 100
                        : Ui.Near(page.GetPixel(130, 104), SystemColors.Control, 5), "the next document opens page 2");
                // Removing the document leaves only the table, so each pass chains two documents.
                chain.Documents.Remove(next);
            }
        }
    }
}
