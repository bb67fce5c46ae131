/*
 * Tests PrintRichTextBox, which prints a RichTextBox's formatted text across pages on its own and
 * within a PrintChainManager. Pages are read back as images through the shared helper. Letter
 * builds text in which every paragraph has a red run and only the closing words are blue, so
 * counting those colours shows which text landed on which page. The tests also check that a second
 * print repeats the first, that an unset or empty box is handled, and that an over-long word is
 * broken.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using Xunit;

namespace BrariRen.Tests
{
    public class PrintRichTextBoxTests
    {
        internal static PrintRichTextBox NewPrintRichTextBox()
        {
            // The print component is constructed inside a TrialDialogs scope that is disposed as
            // soon as the constructor returns.
            using (new TrialDialogs())
                return new PrintRichTextBox();
        }

        private static void Append(RichTextBox box, string text, FontStyle style, float size, Color color)
        {
            // Collapsing the selection at the end of the text makes the selection font and colour
            // apply to the text appended next.
            box.Select(box.TextLength, 0);
            box.SelectionFont = new Font("Arial", size, style);
            box.SelectionColor = color;
            box.AppendText(text);
        }

        /// <summary>
        /// Paragraphs with a bold, an italic, a larger and a red run; the last words are blue.
        /// </summary>
        internal static RichTextBox Letter(int paragraphs)
        {
            // Each paragraph mixes bold, italic, 24-point and red runs and ends with a blank line.
            // The text runs long enough that 30 paragraphs fill three pages.
            RichTextBox box = new RichTextBox();
            box.Font = new Font("Arial", 11f);
            for (int p = 1; p <= paragraphs; p++)
            {
                Append(box, "Paragraph " + p + ". ", FontStyle.Regular, 11, Color.Black);
                Append(box, "Bold words", FontStyle.Bold, 11, Color.Black);
                Append(box, " then plain text that goes on long enough to wrap across the width of the page more than once, ", FontStyle.Regular, 11, Color.Black);
                Append(box, "an italic part", FontStyle.Italic, 11, Color.Black);
                Append(box, ", a ", FontStyle.Regular, 11, Color.Black);
                Append(box, "Large", FontStyle.Regular, 24, Color.Black);
                Append(box, " word and ", FontStyle.Regular, 11, Color.Black);
                Append(box, "red text", FontStyle.Regular, 11, Color.Red);
                Append(box, ". More sentences follow to fill the page with words.\n\n", FontStyle.Regular, 11, Color.Black);
            }
            // Blue appears only in this final run, so it marks the page that holds the end of the
            // text.
            Append(box, "The end", FontStyle.Bold, 24, Color.Blue);
            return box;
        }

        [Fact]
        public void PrintsTheFormattedTextWholeAcrossPagesAndAgain()
        {
            PrintRichTextBox print = NewPrintRichTextBox();
            print.RichTextBoxControl = Letter(30);

            string first = PrintDataTableTests.Print(print);
            Assert.Equal(3, PrintDataTableTests.Pages(first));
            // The margin box of 100,100,627x969, shrunk by 2 on each side, keeps the black border
            // drawn along the margin edge out of the colour counts.
            Rectangle inside = new Rectangle(102, 102, 623, 965);
            for (int p = 1; p <= 3; p++)
            {
                using (Bitmap page = new Bitmap(first + p + ".Png"))
                {
                    // A black column at x 100 is the box's left border. It must fill more than 390
                    // of the 400 pixels checked.
                    Assert.True(Ui.Count(page, new Rectangle(100, 300, 1, 400), Color.Black, 10) > 390, "border on page " + p);
                    Assert.True(Ui.Count(page, inside, Color.Red, 60) > 100, "red runs on page " + p);
                    Assert.Equal(p == 3, Ui.Count(page, inside, Color.Blue, 60) > 100);
                }
            }

            // Printing again must reproduce page 1 exactly at every sampled pixel, taken every 5
            // columns and every 7 rows. The first run's position therefore does not carry over
            // into the next print.
            string again = PrintDataTableTests.Print(print);
            Assert.Equal(3, PrintDataTableTests.Pages(again));
            using (Bitmap a = new Bitmap(first + "1.Png"))
            using (Bitmap b = new Bitmap(again + "1.Png"))
                for (int y = 100; y < 1069; y += 7)
                    for (int x = 100; x < 727; x += 5)
                        Assert.Equal(a.GetPixel(x, y), b.GetPixel(x, y));
        }

        [Fact]
        public void UnsetBoxFailsAndAChainedBoxFillsTheRestOfThePage()
        {
            PrintRichTextBox print = NewPrintRichTextBox();
            NullReferenceException unset = Assert.Throws<NullReferenceException>(() => PrintDataTableTests.Print(print));
            Assert.Equal("The RichTextBoxControl property of BrariRen.Windows.Forms.PrintRichTextBox must be set.", unset.Message);

            print.RichTextBoxControl = Letter(12);
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            table.DataSource = PrintDataTableTests.Orders(10);
            table.TableStyle = PrintDataTableTests.Striped();
            PrintChainManager chain = new PrintChainManager();
            chain.Documents.Add(table);
            chain.Documents.Add(print);
            string stem = PrintDataTableTests.Print(chain);

            Assert.Equal(2, PrintDataTableTests.Pages(stem));
            int top;
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
                top = 100 + table.Measure(g).Height;
            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // A horizontal black run at that height is the box's top border.
                Assert.True(Ui.Count(page, new Rectangle(450, top - 1, 100, 3), Color.Black, 10) >= 100, "the box's border right below the table");
                Assert.True(Ui.Ink(page, new Rectangle(102, top + 2, 200, 20)) > 20, "text right below the table");
                Assert.True(Ui.Ink(page, new Rectangle(102, 1000, 600, 60)) > 100, "text down to the bottom of the page");
            }
            using (Bitmap page = new Bitmap(stem + "2.Png"))
                Assert.True(Ui.Count(page, new Rectangle(102, 102, 623, 965), Color.Blue, 60) > 100, "the rest on page 2");
        }

        /// <summary>
        /// An empty rich text box sits between two five-row tables with a gap of 30. The print
        /// takes two pages, nothing is drawn in the top band of page 1, and the second table's navy
        /// header row opens page 2.
        /// </summary>
        [Fact]
        public void AnEmptyBoxInAChainLeavesTheNextDocumentOffTheEarlierOnes()
        {
            PrintRichTextBox print = NewPrintRichTextBox();
            print.RichTextBoxControl = new RichTextBox();
            PrintChainManager chain = new PrintChainManager();
            for (int i = 0; i < 2; i++)
            {
                PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
                table.DataSource = PrintDataTableTests.Orders(5);
                table.TableStyle = PrintDataTableTests.Striped();
                chain.Documents.Add(table);
            }
            chain.Documents.Insert(1, print);
            chain.Gap = 30;
            string stem = PrintDataTableTests.Print(chain);

            Assert.Equal(2, PrintDataTableTests.Pages(stem));
            using (Bitmap page = new Bitmap(stem + "1.Png"))
                Assert.Equal(0, Ui.Ink(page, new Rectangle(0, 0, 827, 99)));
            using (Bitmap page = new Bitmap(stem + "2.Png"))
                Assert.True(Ui.Near(page.GetPixel(130, 104), Color.Navy, 5), "the second table opens page 2");
        }

        /// <summary>
        /// A 53-letter word at 20 points is wider than the 627-pixel line. It fills the first line
        /// to its right end and carries on to a second line, leaving the third line empty.
        /// </summary>
        [Fact]
        public void AWordWiderThanTheLineGoesOnOnTheNextLine()
        {
            PrintRichTextBox print = NewPrintRichTextBox();
            RichTextBox box = new RichTextBox();
            box.Font = new Font("Arial", 20f);
            box.Text = "ABCDEFGHIJKLMNOPQRSTUVWXYZABCDEFGHIJKLMNOPQRSTUVWXYZA";
            print.RichTextBoxControl = box;
            string stem = PrintDataTableTests.Print(print);

            using (Bitmap page = new Bitmap(stem + "1.Png"))
            {
                // The line height is the font's height at 100 dots per inch, rounded up.
                int line = (int)Math.Ceiling(box.Font.GetHeight(100f));
                Assert.True(Ui.Ink(page, new Rectangle(600, 102, 120, line)) > 100, "the first line is full");
                Assert.True(Ui.Ink(page, new Rectangle(102, 102 + line, 200, line)) > 100, "the rest on the second line");
                Assert.Equal(0, Ui.Ink(page, new Rectangle(102, 102 + 2 * line, 620, line)));
            }
        }
    }
}
