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
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
                tableHeight = table.Measure(g).Height;

            PrintChainManager chain = new PrintChainManager();
            chain.Documents.Add(table);
            chain.Documents.Add(list);
            chain.Gap = 30;
            List<string> events = new List<string>();
            chain.DocumentChanged += delegate { events.Add("document " + chain.Documents.IndexOf(chain.ActiveDocument) + " on page " + chain.PageNumber); };
            chain.PrintPageComplete += delegate { events.Add("page " + chain.PageNumber + " complete"); };

            // Flowing: the ListView's header starts Gap below the table, on the same page.
            string stem = PrintDataTableTests.Print(chain);
            Assert.Equal(new[] { "document 0 on page 1", "document 1 on page 1", "page 1 complete" }, events.ToArray());
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                int listTop = 100 + tableHeight + chain.Gap;
                Assert.True(Ui.Near(page.GetPixel(130, listTop - 10), Color.White, 5), "the gap");
                Assert.True(Ui.Near(page.GetPixel(130, listTop + 4), SystemColors.Control, 5), "the ListView header");
            }

            // Not flowing: the ListView starts a new page.
            events.Clear();
            chain.FlowDocuments = false;
            stem = PrintDataTableTests.Print(chain);
            Assert.Equal(new[] { "document 0 on page 1", "document 1 on page 1", "page 1 complete", "page 2 complete" }, events.ToArray());
            Assert.Equal(2, PrintDataTableTests.Pages(stem));
            using (Bitmap page = new Bitmap(stem + "2.Png"))
                Assert.True(Ui.Near(page.GetPixel(130, 104), SystemColors.Control, 5), "the ListView header opens page 2");
        }
    }
}
