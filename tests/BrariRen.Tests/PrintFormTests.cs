/*
 * Tests PrintForm, which prints a form's header, body and footer containers onto pages. Each test
 * prints a shown window through PrintDataTableTests.Print and then opens the page images, named by
 * the returned stem plus the page number. Report gives each region its own print-time back colour,
 * so Extent can find a region on the page by colour and Near can compare its box with the expected
 * one to within two pixels. The expected boxes assume margin bounds that start at 100,100 and
 * measure 627x969. The tests cover fitting and manual zoom with centring, scrolled bodies,
 * print-time colours and visibility, PreDraw/PostDraw order, drawing one container, the error
 * cases and chaining.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using Xunit;

namespace BrariRen.Tests
{
    public class PrintFormTests
    {
        /// <summary>
        /// A shown window with a 40-high header, a 30-high footer and a 1200x900 body of labels,
        /// a TextBox, a ComboBox, a DateTimePicker, a CheckBox and a DataGrid; while printing, the
        /// header is light blue, the body yellow and the footer green.
        /// </summary>
        private sealed class Report : IDisposable
        {
            public readonly Form Window = new Form();
            public readonly Panel Header = new Panel(), Body = new Panel(), Footer = new Panel();
            public readonly PrintForm Print = new PrintForm();

            /// <summary>
            /// Body is placed by hand at 0,40, under the 40-high header, and is given a size of
            /// 1200x900. That is larger than the 900x700 client area, so the printed zoom depends
            /// on the body's own size rather than on what the window shows.
            /// </summary>
            public Report()
            {
                Window.ClientSize = new Size(900, 700);
                Header.Dock = DockStyle.Top;
                Header.Height = 40;
                Header.Controls.Add(Named(new Label(), "title", 5, 5));
                Footer.Dock = DockStyle.Bottom;
                Footer.Height = 30;
                Footer.Controls.Add(Named(new Label(), "pageNote", 5, 5));
                Body.Location = new Point(0, 40);
                Body.Size = new Size(1200, 900);
                Body.Controls.Add(Named(new Label(), "nameLabel", 10, 10));
                Body.Controls.Add(Named(new TextBox(), "name", 10, 40));
                ComboBox city = (ComboBox)Named(new ComboBox(), "city", 10, 80);
                city.Text = "Porto";
                Body.Controls.Add(city);
                Body.Controls.Add(Named(new DateTimePicker(), "date", 10, 120));
                Body.Controls.Add(Named(new CheckBox(), "paid", 10, 160));
                DataGrid grid = (DataGrid)Named(new DataGrid(), "orders", 10, 200);
                grid.DataSource = PrintDataTableTests.Orders(3);
                Body.Controls.Add(grid);
                Body.Controls.Add(Named(new Label(), "total", 10, 400));
                // The stamp sits near the body's bottom-right corner, at 1000,700 inside 1200x900.
                // Its printed offset therefore shows whether positions inside the body are scaled
                // along with sizes.
                PrintableBox stamp = (PrintableBox)Named(new PrintableBox(), "stamp", 1000, 700);
                stamp.Size = new Size(100, 100);
                Body.Controls.Add(stamp);
                Window.Controls.AddRange(new Control[] { Body, Header, Footer });
                // Showing the window creates the controls' handles before anything is printed.
                Window.Show();

                Print.HeaderContainer = Header;
                Print.BodyContainer = Body;
                Print.FooterContainer = Footer;
                // Extent searches the page for these colours to locate the header, the body and
                // the footer.
                Print.SetBackColorWhilePrinting(Header, Color.LightBlue);
                Print.SetBackColorWhilePrinting(Body, Color.Yellow);
                Print.SetBackColorWhilePrinting(Footer, Color.Green);
            }

            /// <summary>
            /// Names a control, captions it with its own name and moves it to x,y. A DateTimePicker
            /// is left uncaptioned because its Text holds its date.
            /// </summary>
            private static Control Named(Control control, string name, int x, int y)
            {
                control.Name = name;
                if (!(control is DateTimePicker))
                    control.Text = name;
                control.Location = new Point(x, y);
                return control;
            }

            public void Dispose()
            {
                Window.Dispose();
            }
        }

        /// <summary>
        /// Scans every pixel and keeps the smallest and largest x and y of the pixels within 10 of
        /// the colour. Right and bottom get +1 because FromLTRB treats them as exclusive, so pixels
        /// in columns 100..726 give Left 100 and Width 627. The result is Rectangle.Empty when no
        /// pixel matches.
        /// </summary>
        private static Rectangle Extent(Bitmap page, Color color)
        {
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    if (Ui.Near(page.GetPixel(x, y), color, 10))
                    {
                        left = Math.Min(left, x); top = Math.Min(top, y);
                        right = Math.Max(right, x); bottom = Math.Max(bottom, y);
                    }
            return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        /// <summary>
        /// Allows each edge to differ by up to 2 pixels. This absorbs the rounding of scaled sizes
        /// such as 52.25.
        /// </summary>
        private static void Near(Rectangle expected, Rectangle actual)
        {
            Assert.True(Math.Abs(expected.Left - actual.Left) <= 2 && Math.Abs(expected.Top - actual.Top) <= 2
                && Math.Abs(expected.Right - actual.Right) <= 2 && Math.Abs(expected.Bottom - actual.Bottom) <= 2,
                "expected " + expected + ", got " + actual);
        }

        /// <summary>
        /// The first print fits the body to the margin width at a zoom of 627/1200 = 0.5225. The
        /// 900-high body becomes 470.25 high. The stamp's offset of 1000,700 becomes 522.5,365.75,
        /// about 523,366, and its 100x100 size becomes 52.25.
        /// </summary>
        [Fact]
        public void PrintsHeaderBodyAndFooterFittedOrZoomedAndCentred()
        {
            using (Report report = new Report())
            {
                int pages = 0;
                // The handler stays subscribed for both prints, so the count reaches 2 after the
                // second one.
                report.Print.PrintPageComplete += delegate { pages++; };

                string stem = PrintDataTableTests.Print(report.Print);
                Assert.Equal(1, PrintDataTableTests.Pages(stem));
                Assert.Equal(1, pages);
                // Margins 627x969 and a 1200x900 body: the width decides.
                Assert.Equal(627f / 1200f, report.Print.AutoZoom, 4);
                using (Bitmap page = new Bitmap(stem + "1.Png"))
                {
                    Near(new Rectangle(100, 100, 627, 470), Extent(page, Color.Yellow));
                    // The control that prints itself draws straight onto the page.
                    Near(new Rectangle(100 + 523, 100 + 366, 52, 52), Extent(page, Color.Magenta));
                    // The header, at the body's zoom, sits right above the top margin.
                    Near(new Rectangle(100, 78, 470, 21), Extent(page, Color.LightBlue));
                    // The footer is only checked to start at or below the bottom margin, 100 + 969
                    // = 1069. The header, 900x40 at 0.5225, is about 470x21 and ends at 99, so its
                    // top is 78.
                    Rectangle footer = Extent(page, Color.Green);
                    Assert.True(footer.Height > 0 && footer.Top >= 1069, "footer below the margins: " + footer);
                }

                // Without auto-fit, a zoom of 0.5 gives a 600x450 body. Centred in 627x969, it is
                // offset by (627-600)/2 = 13.5 and (969-450)/2 = 259.5, which truncate to 13 and
                // 259. AutoZoom reads 1 here.
                report.Print.AutoFit = PageElement.None;
                report.Print.ManualZoom = 0.5f;
                report.Print.CenterStyle = CenterStyle.Both;
                stem = PrintDataTableTests.Print(report.Print);
                Assert.Equal(1f, report.Print.AutoZoom);
                using (Bitmap page = new Bitmap(stem + "1.Png"))
                    Near(new Rectangle(100 + 13, 100 + 259, 600, 450), Extent(page, Color.Yellow));
                Assert.Equal(2, pages);
            }
        }

        /// <summary>
        /// The panel is 200 high, but its content runs from 0 to 480 (the second box starts at 420
        /// and is 60 high). Fitting 480 into 969 gives a zoom of about 2.019. The two boxes
        /// together then span the whole 969 margin height and are about 201 wide.
        /// </summary>
        [Fact]
        public void AScrollingBodyPrintsItsWholeAreaScrolledOrNot()
        {
            using (Form window = new Form())
            {
                Panel body = new Panel();
                body.Size = new Size(300, 200);
                body.AutoScroll = true;
                body.Controls.Add(new PrintableBox { Bounds = new Rectangle(10, 0, 100, 60) });
                body.Controls.Add(new PrintableBox { Bounds = new Rectangle(10, 420, 100, 60) });
                window.Controls.Add(body);
                window.Show();
                PrintForm print = new PrintForm();
                print.BodyContainer = body;
                print.SetBackColorWhilePrinting(body, Color.Yellow);
                List<Rectangle> halfSize = new List<Rectangle>();

                // The body is printed once unscrolled and once scrolled down by 150. Because the
                // same assertions hold both times, the scroll offset does not reach the printout.
                foreach (int scrolled in new[] { 0, 150 })
                {
                    body.AutoScrollPosition = new Point(0, scrolled);
                    string stem = PrintDataTableTests.Print(print);
                    // The 480 tall content fits the 969 high margins.
                    float zoom = print.AutoZoom;
                    Assert.Equal(969f / 480f, zoom, 2);
                    using (Bitmap page = new Bitmap(stem + "1.Png"))
                    {
                        Rectangle boxes = Extent(page, Color.Magenta), yellow = Extent(page, Color.Yellow);
                        Near(new Rectangle(boxes.Left, 100, (int)(100 * zoom), 969), boxes);
                        Assert.Equal(100, yellow.Top);
                        Assert.True(Math.Abs(1069 - yellow.Bottom) <= 2, "yellow " + yellow);
                        // Yellow just below the first scaled box, at 60*zoom + 2, shows that the
                        // gap between the boxes prints in the body colour.
                        Assert.True(Ui.Count(page, new Rectangle(boxes.Left, 100 + (int)(60 * zoom) + 2, boxes.Width, 100), Color.Yellow, 10) > 0);
                    }
                    // PrintControl at half size draws the same, scrolled or not.
                    using (Bitmap bitmap = new Bitmap(300, 300))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        print.PrintControl(g, new Rectangle(0, 0, 300, 300), body, 0.5f);
                        halfSize.Add(Extent(bitmap, Color.Magenta));
                    }
                }
                // The half-size extents from the two passes must be equal.
                Assert.Equal(halfSize[0], halfSize[1]);
            }
        }

        /// <summary>
        /// A colour set on the stamp itself replaces its magenta, because PrintableBox fills with
        /// its current BackColor. Afterwards both the stamp and the body are back to their own
        /// colours.
        /// </summary>
        [Fact]
        public void AControlWearsItsPrintColourOnlyWhilePrinted()
        {
            using (Report report = new Report())
            {
                Control stamp = report.Body.Controls["stamp"];
                report.Print.SetBackColorWhilePrinting(stamp, Color.Orange);
                string stem = PrintDataTableTests.Print(report.Print);
                using (Bitmap page = new Bitmap(stem + "1.Png"))
                {
                    Near(new Rectangle(100 + 523, 100 + 366, 52, 52), Extent(page, Color.Orange));
                    Assert.Equal(Rectangle.Empty, Extent(page, Color.Magenta));
                }
                Assert.Equal(Color.Magenta, stamp.BackColor);
                Assert.Equal(SystemColors.Control, report.Body.BackColor);
            }
        }

        /// <summary>
        /// The header is printed first, then the body, then the footer, and each container's pre
        /// and post events wrap those of its children. The body's children come in the reverse of
        /// the order they were added, stamp first and nameLabel last. "paid" is hidden for
        /// printing, so it raises no events. The total of 4 + 16 + 4 includes the footer's four
        /// events, whose order is not checked.
        /// </summary>
        [Fact]
        public void PreDrawAndPostDrawFollowEveryPrintedControl()
        {
            using (Report report = new Report())
            {
                LabelAdapter labels = new LabelAdapter();
                report.Print.AddPrintMethod(labels);
                report.Print.SetVisibleWhilePrinting(report.Body.Controls["paid"], false);
                List<string> events = new List<string>();
                report.Print.PreDraw += (sender, e) =>
                {
                    Assert.Same(report.Print, e.PrintForm);
                    events.Add("pre " + e.Control.Name);
                    // Marking "total" as owner-drawn keeps it away from LabelAdapter, but its
                    // PostDraw still fires.
                    e.OwnerDrawn = e.Control.Name == "total";
                };
                report.Print.PostDraw += (sender, e) => events.Add("post " + e.Control.Name);
                report.Body.Name = "body";
                report.Header.Name = "header";
                report.Footer.Name = "footer";

                PrintDataTableTests.Print(report.Print);

                string[] body = { "pre body", "pre stamp", "post stamp", "pre total", "post total", "pre orders", "post orders", "pre date", "post date",
                    "pre city", "post city", "pre name", "post name", "pre nameLabel", "post nameLabel", "post body" };
                Assert.Equal(body, events.GetRange(4, body.Length).ToArray());
                Assert.Equal(new[] { "pre header", "pre title", "post title", "post header" }, events.GetRange(0, 4).ToArray());
                Assert.Equal(4 + body.Length + 4, events.Count);
                // The owner-drawn label is left to its handler.
                Assert.Equal(new[] { "title", "nameLabel", "pageNote" }, labels.Printed.ToArray());
            }
        }

        /// <summary>
        /// The header is docked across the 900-wide client, so it is 900x40, and at 0.5 it is
        /// 450x20. It is centred horizontally at 50 + (900-450)/2 = 275 and stays at the
        /// rectangle's top, 20.
        /// </summary>
        [Fact]
        public void PrintControlDrawsOneContainerAtAScale()
        {
            using (Report report = new Report())
            using (Bitmap bitmap = new Bitmap(1000, 200))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                report.Print.PrintControl(g, new Rectangle(50, 20, 900, 150), report.Header, 0.5f);
                // 900x40 at half size, centred across the 900 wide rectangle.
                Near(new Rectangle(50 + 225, 20, 450, 20), Extent(bitmap, Color.LightBlue));
            }
        }

        /// <summary>
        /// With no container set, printing throws an InvalidOperationException whose message
        /// includes the PrintForm's ToString. Left and right margins of 500 each, wider than the
        /// page, give an ArgumentOutOfRangeException named MarginBounds.
        /// </summary>
        [Fact]
        public void NoContainerOrNoMarginsFail()
        {
            PrintForm print = new PrintForm();
            InvalidOperationException none = Assert.Throws<InvalidOperationException>(() => PrintDataTableTests.Print(print));
            Assert.Equal("At least one of HeaderContainer, BodyContainer or FooterContainer property of " + print + " must be set.", none.Message);

            using (Report report = new Report())
            {
                report.Print.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(500, 500, 100, 100);
                ArgumentOutOfRangeException margins = Assert.Throws<ArgumentOutOfRangeException>(() => PrintDataTableTests.Print(report.Print));
                Assert.Equal("MarginBounds", margins.ParamName);
            }
        }

        /// <summary>
        /// The form's body takes 470 from the top margin at 100. After the gap of 10, the table's
        /// navy header row starts at 100 + 470 + 10 = 580. The form's header prints in the top
        /// margin and does not push the table down.
        /// </summary>
        [Fact]
        public void AChainedTableFollowsTheForm()
        {
            using (Report report = new Report())
            {
                PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
                table.DataSource = PrintDataTableTests.Orders(5);
                table.TableStyle = PrintDataTableTests.Striped();
                PrintChainManager chain = new PrintChainManager();
                chain.Documents.Add(report.Print);
                chain.Documents.Add(table);
                chain.Gap = 10;

                string stem = PrintDataTableTests.Print(chain);
                Assert.Equal(1, PrintDataTableTests.Pages(stem));
                using (Bitmap page = new Bitmap(stem + "1.Png"))
                {
                    Near(new Rectangle(100, 100, 627, 470), Extent(page, Color.Yellow));
                    Rectangle header = Extent(page, Color.Navy);
                    Assert.Equal(100 + 470 + 10, header.Top);
                }
            }
        }
    }
}
