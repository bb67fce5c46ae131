/*
 * Checks PrintTreeView output in two ways: by printing a fixed 84-node tree to page images, and by
 * drawing it once onto a tall bitmap to count the rows it used. Offices builds the tree and Lines
 * turns the height Draw reports into a row count. The tests vary PrintTreeExpanded and RootNodes,
 * and chain the tree with other documents through PrintChainManager. The page checks sample pixels
 * of the saved pages, whose 100-pixel margins set the coordinates used throughout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using Xunit;

namespace BrariRen.Tests
{
    public class PrintTreeViewTests
    {
        /// <summary>
        /// The constructor runs inside a TrialDialogs scope, whose timer clicks OK on any trial
        /// dialog shown meanwhile, so construction does not wait on a user.
        /// </summary>
        private static PrintTreeView NewPrintTreeView()
        {
            using (new TrialDialogs())
                return new PrintTreeView();
        }

        /// <summary>
        /// 4 regions of 4 offices of 4 desks: 84 nodes, with every other office checked and
        /// Region 0 expanded throughout.
        /// </summary>
        private static TreeView Offices()
        {
            TreeView tree = new TreeView();
            // Lines, plus/minus boxes, check boxes and the orange office image give the first
            // page's pixel checks something to find.
            tree.ShowLines = true;
            tree.ShowPlusMinus = true;
            tree.CheckBoxes = true;
            ImageList images = new ImageList();
            Bitmap dot = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(dot))
                g.FillEllipse(Brushes.Orange, 2, 2, 12, 12);
            images.Images.Add(dot);
            tree.ImageList = images;
            for (int i = 0; i < 4; i++)
            {
                TreeNode region = tree.Nodes.Add("Region " + i);
                for (int j = 0; j < 4; j++)
                {
                    TreeNode office = region.Nodes.Add("Office " + i + "." + j);
                    office.Checked = j % 2 == 0;
                    office.ImageIndex = 0;
                    for (int k = 0; k < 4; k++)
                        office.Nodes.Add("Desk " + i + "." + j + "." + k);
                }
            }
            // Only Region 0 is expanded, so a print limited to expanded branches shows Region 0,
            // its 4 offices and their 16 desks, plus the 3 collapsed regions: 21 + 3 = 24 rows.
            tree.Nodes[0].ExpandAll();
            return tree;
        }

        /// <summary>
        /// Draws the chosen part of the tree in one pass and returns how many node rows it used;
        /// the 5000-pixel rectangle is tall enough for all 84 rows, which Assert.False(more)
        /// confirms.
        /// </summary>
        private static int Lines(PrintTreeView print, TreeView tree)
        {
            using (Bitmap bitmap = new Bitmap(827, 1169))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Without a border the rectangle used ends below the last node.
                print.BorderStyles = BrariRen.Windows.Forms.BorderStyle.BorderNone();
                Rectangle used;
                bool more;
                print.Draw(true, g, new Rectangle(0, 0, 827, 5000), new Rectangle(0, 0, 827, 5000), out used, out more);
                Assert.False(more);
                // Integer division by ItemHeight turns the used height into a row count, e.g. 84 *
                // ItemHeight gives 84.
                return used.Height / tree.ItemHeight;
            }
        }

        [Fact]
        public void PrintsTheWholeTreeOverPagesOrOnlyItsExpandedBranches()
        {
            PrintTreeView print = NewPrintTreeView();
            TreeView tree = Offices();
            print.TreeViewControl = tree;

            // Print returns the stem of the saved page image names; page 1 is read from stem +
            // "1.Png".
            string stem = PrintDataTableTests.Print(print);
            // The 84 rows do not fit one page, so the tree runs onto a second page.
            Assert.Equal(2, PrintDataTableTests.Pages(stem));
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // The border around the margins, the first node's plus/minus box, a checked box and an image.
                Assert.True(Ui.Count(page, new Rectangle(100, 300, 1, 400), Color.Black, 10) > 390, "border");
                Assert.True(Ui.Ink(page, new Rectangle(101, 101, 20, 20)) > 10, "Region 0 line");
                Assert.True(Ui.Count(page, new Rectangle(100, 100, 200, 60), Color.Orange, 30) > 50, "Office 0.0 image");
            }
            // By default every node prints, collapsed or not.
            Assert.Equal(84, Lines(print, tree));

            print.PrintTreeExpanded = false;
            // Only expanded branches print: 24 rows, as worked out in Offices.
            Assert.Equal(21 + 3, Lines(print, tree));
        }

        [Fact]
        public void PrintsOnlyTheSubtreesOfTheChosenRootNodes()
        {
            PrintTreeView print = NewPrintTreeView();
            TreeView tree = Offices();
            print.TreeViewControl = tree;
            // With auto-detection off, only the subtrees of the listed RootNodes print: Office 1.1
            // and Office 2.2 give the office plus 4 desks each, 10 rows, though neither office is
            // expanded.
            print.AutoDetectRootNodes = false;
            print.RootNodes.Add(tree.Nodes[1].Nodes[1]);
            print.RootNodes.Add(tree.Nodes[2].Nodes[2]);
            Assert.Equal(10, Lines(print, tree));

            // Chosen before the tree is assigned, as designer code does.
            PrintTreeView early = NewPrintTreeView();
            early.AutoDetectRootNodes = false;
            early.RootNodes.Add(tree.Nodes[1].Nodes[1]);
            early.TreeViewControl = tree;
            // One root gives 5 rows, so a root added before TreeViewControl is assigned is still
            // used after the assignment.
            Assert.Equal(5, Lines(early, tree));
        }

        [Fact]
        public void UnsetTreeFailsAndAChainedTreeContinuesOnTheTablesPage()
        {
            PrintTreeView print = NewPrintTreeView();
            // Printing with no TreeViewControl fails with this NullReferenceException and message.
            NullReferenceException unset = Assert.Throws<NullReferenceException>(() => PrintDataTableTests.Print(print));
            Assert.Equal("The TreeViewControl property of BrariRen.Windows.Forms.PrintTreeView must be set.", unset.Message);

            print.TreeViewControl = Offices();
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            table.DataSource = PrintDataTableTests.Orders(10);
            table.TableStyle = PrintDataTableTests.Striped();
            PrintChainManager chain = new PrintChainManager();
            chain.Documents.Add(table);
            chain.Documents.Add(print);
            chain.Gap = 20;
            string stem = PrintDataTableTests.Print(chain);

            Assert.Equal(2, PrintDataTableTests.Pages(stem));
            int top;
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
                top = 100 + table.Measure(g).Height + chain.Gap;
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // Gap below the table, the tree's border opens and its first node follows; the
                // border closes at the bottom margin.
                Assert.True(Ui.Count(page, new Rectangle(450, top - 1, 100, 3), Color.Black, 10) >= 100, "tree border");
                Assert.True(Ui.Ink(page, new Rectangle(101, top + 2, 20, 20)) > 10, "first node");
                // The bottom margin lies at 1169 - 100 = 1069, so the closing border line falls
                // within y 1067 to 1069, and nothing is drawn from y 1072 down.
                Assert.True(Ui.Count(page, new Rectangle(450, 1067, 100, 3), Color.Black, 10) >= 100, "border at the bottom margin");
                Assert.Equal(0, Ui.Ink(page, new Rectangle(450, 1072, 100, 40)));
            }
        }

        [Fact]
        public void ADocumentChainedAfterATreeOrNotesStartsBelowTheirBorder()
        {
            PrintTreeView print = NewPrintTreeView();
            print.TreeViewControl = Offices();
            print.PrintTreeExpanded = false;
            PrintRichTextBox notes = PrintRichTextBoxTests.NewPrintRichTextBox();
            notes.RichTextBoxControl = PrintRichTextBoxTests.Letter(1);
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            table.DataSource = PrintDataTableTests.Orders(5);
            table.TableStyle = PrintDataTableTests.Striped();
            PrintChainManager chain = new PrintChainManager();
            chain.Documents.Add(print);
            chain.Documents.Add(notes);
            chain.Documents.Add(table);
            string stem = PrintDataTableTests.Print(chain);

            // Each frame reaches the bottom margin: the notes, then the table, start a new page.
            Assert.Equal(3, PrintDataTableTests.Pages(stem));
            using (Bitmap page = new Bitmap(stem + "1.Png"))
                Assert.Equal(0, Ui.Count(page, new Rectangle(102, 700, 623, 366), Color.Red, 60));
            using (Bitmap page = new Bitmap(stem + "2.Png"))
            {
                Assert.True(Ui.Count(page, new Rectangle(450, 99, 100, 3), Color.Black, 10) >= 100, "the notes' border opens page 2");
                Assert.True(Ui.Count(page, new Rectangle(102, 102, 623, 300), Color.Red, 60) > 50, "the notes' red run");
            }
        }
    }
}
