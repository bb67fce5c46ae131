/*
 * Checks FilePrintController, which a PrintDocument uses to render its pages into image files
 * named from a path stem. The cases are one numbered PNG per page, a single multi-page TIFF, 1 bpp
 * output split by a brightness threshold, and a custom page size and resolution. Every test prints
 * the same three-page document. Its PrintPage handler records the last event arguments and DPI in
 * static fields, and the assertions use them to find the drawn square. Each print writes into a
 * new temp folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using BrariRen.Printing;
using Xunit;

namespace BrariRen.Tests
{
    public class FilePrintControllerTests
    {
        /// <summary>
        /// A three-page document: each page fills a square of the given colour at the top left of
        /// its margins and writes its page number.
        /// </summary>
        private static PrintDocument ThreePages(Color square)
        {
            PrintDocument document = new PrintDocument();
            int page = 0;
            // The counter lives in the closure and restarts on BeginPrint, so each print numbers
            // its pages from 1.
            document.BeginPrint += delegate { page = 0; };
            document.PrintPage += delegate (object sender, PrintPageEventArgs e)
            {
                page++;
                Seen = e;
                SeenDpi = e.Graphics.DpiX;
                using (Brush brush = new SolidBrush(square))
                    e.Graphics.FillRectangle(brush, e.MarginBounds.Left, e.MarginBounds.Top, 100, 100);
                e.Graphics.DrawString("Page " + page, new Font("Arial", 20f), Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + 120);
                // HasMorePages is true after pages 1 and 2 and false on page 3, so exactly three
                // pages print.
                e.HasMorePages = page < 3;
            };
            return document;
        }

        /// <summary>
        /// Set on every page, so after Print it holds the last page's arguments; the assertions use
        /// them for all pages, which relies on every page having the same bounds.
        /// </summary>
        private static PrintPageEventArgs Seen;
        private static float SeenDpi;

        /// <summary>
        /// Centre of the 100-pixel square, 50 in from the margin corner; with a 100 margin that is
        /// (150, 150).
        /// </summary>
        private static Point InsideSquare
        {
            get { return new Point(Seen.MarginBounds.Left + 50, Seen.MarginBounds.Top + 50); }
        }

        [Fact]
        public void PrintsOnePngPerPage()
        {
            // Pages land as stem + page number + ".Png", for example page1.Png, page2.Png and
            // page3.Png.
            string stem = Path.Combine(Ui.TempFolder(), "page");
            PrintDocument document = ThreePages(Color.Blue);
            document.PrintController = new FilePrintController(stem, ImageFormat.Png);
            document.Print();

            for (int i = 1; i <= 3; i++)
            {
                using (Bitmap page = new Bitmap(stem + i + ".Png"))
                {
                    Assert.Equal(Seen.PageBounds.Size, page.Size);
                    Assert.True(Ui.Near(page.GetPixel(InsideSquare.X, InsideSquare.Y), Color.Blue, 10));
                    // Pixel (5, 5) lies outside the margins and must be exactly white, since the
                    // tolerance is 0.
                    Assert.True(Ui.Near(page.GetPixel(5, 5), Color.White, 0));
                }
            }
            // No fourth file shows that printing stopped when HasMorePages went false.
            Assert.False(File.Exists(stem + "4.Png"));
        }

        [Fact]
        public void PrintsOneMultipageTiff()
        {
            string stem = Path.Combine(Ui.TempFolder(), "job");
            PrintDocument document = ThreePages(Color.Blue);
            // LZW is accepted for TIFF output, while the CMYK colour type checked at the end is
            // rejected with ArgumentException already in the constructor.
            document.PrintController = new FilePrintController(stem, ImageFormat.Tiff, EncoderValue.CompressionLZW);
            int frames = 3;
            try
            {
                document.Print();
            }
            catch (NotImplementedException e)
            {
                // libgdiplus cannot append TIFF frames (Image.SaveAdd): only the first page lands.
                Assert.Contains("SaveAdd", e.StackTrace);
                frames = 1;
            }

            // All three pages go into a single file named stem + ".tiff", so the folder holds
            // exactly one file.
            Assert.Single(Directory.GetFiles(Path.GetDirectoryName(stem)));
            using (Bitmap tiff = new Bitmap(stem + ".tiff"))
            {
                Assert.Equal(frames, tiff.GetFrameCount(FrameDimension.Page));
                // GetPixel reads the active frame, which is the first page here.
                Assert.True(Ui.Near(tiff.GetPixel(InsideSquare.X, InsideSquare.Y), Color.Blue, 10));
            }

            Assert.Throws<ArgumentException>(() => new FilePrintController(stem, ImageFormat.Tiff, EncoderValue.ColorTypeCMYK));
        }

        [Fact]
        public void OneBitPerPixelSplitsAtTheThreshold()
        {
            // Grey 128 has brightness just over 0.5: white at the default threshold, black at 0.6.
            foreach (float threshold in new[] { 0.5f, 0.6f })
            {
                string stem = Path.Combine(Ui.TempFolder(), "mono");
                PrintDocument document = ThreePages(Color.FromArgb(128, 128, 128));
                // libgdiplus gives a new page bitmap 0 dpi, which the 1 bpp copy cannot take, so the
                // page gets a resolution here.
                FilePrintController controller = new FilePrintController(stem, ImageFormat.Png, 827, 1169, 100f, 100f);
                controller.OneBitPerPixel = true;
                controller.Threshold = threshold;
                document.PrintController = controller;
                document.Print();

                using (Bitmap page = new Bitmap(stem + "2.Png"))
                {
                    Assert.Equal(PixelFormat.Format1bppIndexed, page.PixelFormat);
                    Color square = page.GetPixel(InsideSquare.X, InsideSquare.Y);
                    // With threshold 0.5 the grey square comes out white (255); with 0.6 it comes
                    // out black (0). The value 0.55 only separates the two cases.
                    Assert.Equal(threshold < 0.55f ? 255 : 0, (int)square.R);
                }
            }
            FilePrintController clamped = new FilePrintController("x", ImageFormat.Png);
            // Values above the range are clamped, so 1.5 reads back as 1.0.
            clamped.Threshold = 1.5f;
            Assert.Equal(1.0f, clamped.Threshold);
        }

        [Fact]
        public void CustomSizeAndResolution()
        {
            string stem = Path.Combine(Ui.TempFolder(), "small");
            PrintDocument document = ThreePages(Color.Red);
            // A 400 by 300 pixel page at 200 dpi, checked through the drawing DPI and the saved
            // size.
            document.PrintController = new FilePrintController(stem, ImageFormat.Png, 400, 300, 200f, 200f);
            document.Print();

            // The page is drawn at the given resolution (libgdiplus does not keep it in a PNG).
            Assert.Equal(200f, SeenDpi);
            using (Bitmap page = new Bitmap(stem + "3.Png"))
                Assert.Equal(new Size(400, 300), page.Size);
        }
    }
}
