namespace BrariRen.Printing
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FilePrintController
    /// 
    /// Print controller that renders each printed page to an image file
    /// or to a single multipage Tiff.
    /// </summary>
    public class FilePrintController : PrintController
    {
        #region Private Fields
        private bool saveMultipageTiff;                     // true when saving a multipage Tiff
        private bool monochrome;                            // one bit per pixel output
        private Bitmap bitmapMultipage;                     // only for multipage Tiff
        private Bitmap bitmap;                              // for each page
        private string fileStem;                            // file name without extension
        private Graphics graphics;                          // for each page
        private ImageFormat imageFormat;
        private int pageNumber;

        // Objects required for multipage Tiff files
        private Encoder encoder;                            // for EncoderParameter object
        private EncoderParameter encoderParameter;          // ColorDepth or SaveFlag
        private EncoderParameter encoderParameterCompression; // Compression
        private EncoderParameters encoderParameters;        // holder for encoderParameter
        private ImageCodecInfo imageCodecInfo;              // for MimeType
        private int width;
        private int height;
        private float dpiX;
        private float dpiY;
        private bool printError;
        private float threshold;
        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// gets or sets threshold when converting to black and white; brightness values above this
        /// setting will be set to white the others will be set to black
        /// 
        /// NB only used when the OneBitPerPixel property is set
        /// 
        /// default value 0.5f
        /// </summary>
        public float Threshold
        {
            get
            {
                return this.threshold;
            }
            set
            {
                threshold = value;
                // Clamped to 0..1 to match Color.GetBrightness, e.g. 1.5 becomes 1.0 and -0.2
                // becomes 0.0.
                threshold = (threshold < 0.0f ? 0.0f : (threshold > 1.0f ? 1.0f : threshold));
            }
        }
        /// <summary>
        /// Gets or sets whether the controller creates bitmap with one bit per pixel (true) or 32 bitsBpp (false)
        /// A monochrome image, created from black and white thermal paper, contains one bit of data per pixel.
        /// In a full-color graphics file, a picture of the same sheet of paper would contain 32 bits of data for each pixel.
        /// In the conversion process, resulting one-bit-per-pixel image files can quickly adapt to the limitations associated
        /// with some fax machines that cannot support large files.
        /// </summary>
        public bool OneBitPerPixel
        {
            get
            {
                return monochrome;
            }
            set
            {
                monochrome = value;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the BrariRen.Printing.FilePrintController
        /// class with the specified file stem for naming the files it creates.
        /// </summary>
        /// <param name="stem">file name for output files</param>
        /// <param name="imageFormat">output image type</param>
        /// <param name="tiffCompression">
        /// <para>EncoderValue specifying the compression for multipage TIFFs:</para>
        /// <list type="string">
        ///  <item>NB: Only relevant when creating multi-page Tiffs</item>
        ///  <item>Compression - how the data is stored there are five options:</item>
        ///  <item>CompressionLZW - provides good compression overall</item>
        ///  <item>CompressionCCITT3 - gives good compression for monochrome images</item>
        ///  <item>CompressionCCITT4 - gives best compression for monochrome images</item>
        ///  <item>CompressionNone - which is useful for debugging</item>
        /// </list>
        /// </param>
        public FilePrintController(string fileStem, ImageFormat imageFormat, EncoderValue tiffCompression)
            : this(fileStem, imageFormat, tiffCompression, 0, 0, 0, 0)
        { }

        /// <summary>
        /// Initializes a new instance of the BrariRen.Printing.FilePrintController
        /// class with the specified file stem for naming the files it creates.
        /// </summary>
        /// <param name="stem">file name for output files</param>
        /// <param name="imageFormat">output image type</param>
        public FilePrintController(string fileStem, ImageFormat imageFormat)
            : this(fileStem, imageFormat, EncoderValue.CompressionNone, 0, 0, 0, 0)
        { }

        /// <summary>
        /// Initializes a new instance of the BrariRen.Printing.FilePrintController
        /// class with the specified file stem for naming the files it creates.
        /// No explicit compression applied for Multipage Tiff
        /// </summary>
        /// <param name="stem">file name for output files</param>
        /// <param name="imageFormat">output image type</param>
        /// <param name="Width">Optional width in hundredths of an inch</param>
        /// <param name="Height">Optional height in hundredths of an inch</param>
        /// <param name="dpiX">the horizontal resolution, in dots per inch.</param>
        /// <param name="dpiY">the vertical resolution, in dots per inch.</param>
        /// <remarks> 
        /// The MSDN documentation for PaperSize class is extremely ambitious, 
        /// in that it states that you "use the overload of the PaperSize constructor 
        /// that does not take any parameters, in which case the constructor 
        /// sets the PaperKind property to PaperKind.Custom." 
        /// This is not true, and it is the reason that you have to explicitly set the 
        /// PaperSize property in the QueryPageSettings method, after setting it by 
        /// using the PaperSize property of the PageSettings class. In order to properly 
        /// create a custom size PrintPage object, you must use a default constructor 
        /// (public PaperSize()), and explicitly assign all object properties.
        /// </remarks>
        public FilePrintController(string fileStem, ImageFormat imageFormat, int width, int height, float dpiX, float dpiY)
            : this(fileStem, imageFormat, EncoderValue.CompressionNone, width, height, dpiX, dpiY)
        { }

        /// <summary>
        /// Initializes a new instance of the BrariRen.Printing.FilePrintController
        /// class with the specified file stem for naming the files it creates.
        /// </summary>
        /// <param name="stem">file name for output files</param>
        /// <param name="imageFormat">output image type</param>
        /// <param name="tiffCompression">
        /// Compression - how the data is stored there are five options:
        /// <list type="string">
        ///  <item>CompressionLZW - provides good compression overall</item>
        ///  <item>CompressionCCITT3 - gives good compression for monochrome images</item>
        ///  <item>CompressionCCITT4 - gives best compression for monochrome images</item>
        ///  <item>CompressionNone - which is useful for debugging</item>
        /// </list>
        /// </param>
        /// <param name="Width">Optional width in hundredths of an inch</param>
        /// <param name="Height">Optional height in hundredths of an inch</param>
        /// <param name="dpiX">the horizontal resolution, in dots per inch.</param>
        /// <param name="dpiY">the vertical resolution, in dots per inch.</param>
        /// <remarks> 
        /// The MSDN documentation for PaperSize class is extremely ambitious, 
        /// in that it states that you "use the overload of the PaperSize constructor 
        /// that does not take any parameters, in which case the constructor 
        /// sets the PaperKind property to PaperKind.Custom." 
        /// This is not true, and it is the reason that you have to explicitly set the 
        /// PaperSize property in the QueryPageSettings method, after setting it by 
        /// using the PaperSize property of the PageSettings class. In order to properly 
        /// create a custom size PrintPage object, you must use a default constructor 
        /// (public PaperSize()), and explicitly assign all object properties.
        /// </remarks>
        public FilePrintController(string fileStem,
                ImageFormat imageFormat,
                EncoderValue tiffCompression,
                int width,
                int height,
                float dpiX,
                float dpiY)
        {
            // Default threshold: pixels at or below half brightness become black.
            this.threshold = 0.5f;
            this.fileStem = fileStem;
            this.imageFormat = imageFormat;
            this.width = width;
            this.height = height;
            this.dpiX = dpiX;
            this.dpiY = dpiY;

            // ImageFormat has no == overload, so this compares references. Only the
            // ImageFormat.Tiff instance selects multipage output; every other format gives one
            // file per page.
            if (imageFormat == ImageFormat.Tiff)
            {
                // Only these five compression values are accepted; anything else throws before any
                // multipage state is set.
                switch (tiffCompression)
                {
                    case EncoderValue.CompressionCCITT3:
                    case EncoderValue.CompressionCCITT4:
                    case EncoderValue.CompressionLZW:
                    case EncoderValue.CompressionNone:
                    case EncoderValue.CompressionRle:
                        break;
                    default:
                        throw new ArgumentException("Invalid Tiff compression setting", "tiffCompression");
                }
                // Tiff output always goes into one multipage file, never one file per page.
                saveMultipageTiff = true;

                // need to explicitly configure to save as multipage Tiff, 
                // so overide saveMultipageTiff
                // Get the MimeType for Tiff images
                imageCodecInfo = GetEncoderInfo("image/tiff");

                // this parameter specifies how the image is to be encoded
                encoder = Encoder.SaveFlag;

                // the encoder needs two parameters, the second one is the frame offset.
                encoderParameters = new EncoderParameters(2);

                // the first parameter is specifying that the frame to be saved
                // is the first frame (of the saved version)
                encoderParameter = new EncoderParameter(encoder, (long)EncoderValue.MultiFrame);
                // Slot 0 starts as MultiFrame for the first page. OnEndPage replaces it with
                // FrameDimensionPage and OnEndPrint with Flush.
                encoderParameters.Param[0] = encoderParameter;

                // applying the compression specified
                encoderParameterCompression = new EncoderParameter(Encoder.Compression, (long)tiffCompression);
                // Slot 1 keeps this value for every save of the job.
                encoderParameters.Param[1] = encoderParameterCompression;
            }
            else
            {
                saveMultipageTiff = false;
            }
        }
        /// <summary>
        /// Gets whether bitmaps are constructed with the custom size and resolution
        /// </summary>
        /// <returns> true if bitmaps can be constructed with properties else false </returns>
        private bool ConstructBitmaps
        {
            get
            {
                // A custom size needs nonzero width and height and positive resolutions. The
                // shorter constructors pass zeros, so they keep the document's own paper size.
                return width != 0 && height != 0 && dpiX > 0 && dpiY > 0;
            }
        }
        #endregion Public Constructors

        #region Public Overridden Methods
        /// <summary>
        /// Occurs when the PrintDocument.Print method is called and before the first page of the document prints.
        /// <param name="document">A PrintDocument that represents the document being printed.</param>
        /// <param name="e">A PrintEventArgs that contains the event data.</param></summary>
        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            // Reset per job so one controller can print more than once; the first page becomes 1
            // in OnStartPage.
            pageNumber = 0;
            printError = false;

            //handle self-managed rendering
            HandleSelfManagedRendering(document);

            // Event handling is attached before the base call so the first QueryPageSettings of
            // this job already sees the custom size.
            base.OnStartPrint(document, e);
        }

        /// <summary>
        /// Occurs immediately before each page of the document prints.
        /// <param name="document">A PrintDocument that represents the document being printed.</param> 
        /// <param name="e">A PrintPageEventArgs that contains the event data.</param>
        /// </summary>
        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            // Incremented before rendering, so the first page is 1. File names and the first-page
            // check for the multipage Tiff depend on this.
            pageNumber++;

            // try to catch out of memory errors!
            // http://stackoverflow.com/questions/933029/exception-from-hresult-0x80070005-in-system-drawing-dll
            try
            {
                // PageBounds are in hundredths of an inch and are used as pixels, e.g. a page of
                // 850 x 1100 gives an 850 x 1100 bitmap. The default 32bppArgb format is one that
                // To1bbp reads.
                bitmap = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
                // Do we need Bitmap size change and scalling?
                if (ConstructBitmaps)
                {
                    // This changes only the resolution tag, not the pixel count.
                    bitmap.SetResolution(dpiX, dpiY);
                }
                graphics = Graphics.FromImage(bitmap);
                // A new bitmap is transparent black, which would read as brightness 0 and turn
                // black in one bit output. Clearing to white avoids that.
                graphics.Clear(Color.White);
            }
            catch (Exception ex)
            {
                // The flag stops OnEndPage and OnEndPrint from saving; the exception still
                // propagates to abort printing.
                printError = true;
                throw ex;
            }
            return graphics;
        }

        /// <summary>
        /// Occurs after the PrintPage event raised when a page prints and before the next page prints.
        /// <param name="document">A PrintDocument that represents the document being printed.</param>
        /// <param name="e">A PrintPageEventArgs that contains the event data.(passed to PrintPageEventHandler delegate)</param>
        /// </summary>
        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            if (graphics != null)
            {
                // Graphics is released before the bitmap is read or saved, so all drawing is on
                // the bitmap.
                graphics.Dispose();
                graphics = null;
            }

            // Cancelled pages and pages after an error are not saved, but the bitmap is still
            // freed below.
            if ((printError == false) && (e.Cancel == false))
            {
                Bitmap page = bitmap;
                if (monochrome)
                {
                    // Conversion returns a new bitmap; the 32 bit page remains in bitmap.
                    page = To1bbp(bitmap);
                }

                if (saveMultipageTiff)
                {
                    // The first page creates the file and must stay alive as bitmapMultipage,
                    // because every later page is appended to it.
                    if (pageNumber == 1)
                    {
                        bitmapMultipage = page;
                        // The name is the stem plus ".tiff", e.g. "report" gives "report.tiff".
                        bitmapMultipage.Save(fileStem + ".tiff", imageCodecInfo, encoderParameters);
                    }
                    else
                    {
                        // now use FrameDimensionPage, rather than MultiFrame as in first page
                        encoderParameter = new EncoderParameter(encoder, (long)EncoderValue.FrameDimensionPage);
                        // Later pages switch slot 0 to FrameDimensionPage; the compression in slot
                        // 1 is unchanged.
                        encoderParameters.Param[0] = encoderParameter;
                        bitmapMultipage.SaveAdd(page, encoderParameters);
                    }
                }
                else
                {
                    // ImageFormat.ToString gives the format name, e.g. stem "page", page 3 and Png
                    // give "page3.Png".
                    string fileName = fileStem + pageNumber.ToString() + "." + imageFormat.ToString();
                    page.Save(fileName, imageFormat);
                }

                // A converted page is freed here, unless it is kept open as the multipage image.
                if (!ReferenceEquals(page, bitmap) && !ReferenceEquals(page, bitmapMultipage))
                {
                    page.Dispose();
                }
            }

            // the multipage image stays open until the end of printing
            if (!ReferenceEquals(bitmap, bitmapMultipage))
            {
                // The page bitmap is freed unless it is the same object kept open as the multipage
                // image.
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// Occurs when the last page of the document has printed.
        /// <param name="document">PrintDocument Instance</param>
        /// <param name="e">A PrintEventArgs that contains the event data.</param>
        /// </summary>
        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            // Finalising self-managed rendering to prevent memory leak
            FinishSelfManagedRendering(document);

            // Flush runs only if no page failed and the job was not cancelled. It closes the
            // multipage file, after which the image is disposed; otherwise it is only disposed.
            if (printError == false && (e.Cancel == false) && saveMultipageTiff)
            {
                // Flush the multipage image
                // note this removes encoder from multipage Tiff
                encoderParameter = new EncoderParameter(encoder, (long)EncoderValue.Flush);
                encoderParameters.Param[0] = encoderParameter;
                bitmapMultipage.SaveAdd(encoderParameters);
                bitmapMultipage.Dispose();
            }
            else if (saveMultipageTiff && bitmapMultipage != null)
            {
                // A failed or cancelled job still releases the multipage image and its file.
                bitmapMultipage.Dispose();
            }

            base.OnEndPrint(document, e);
        }

        #endregion Public Overridden Methods

        private void HandleSelfManagedRendering(PrintDocument document)
        {
            if (ConstructBitmaps)
            {
                // Removing before adding keeps the handler attached once when the same document is
                // printed again. Removing a handler that is not attached does nothing.
                document.QueryPageSettings -= this.QueryPageSettingsEventHandler;
                document.QueryPageSettings += this.QueryPageSettingsEventHandler;
            }
        }

        private void FinishSelfManagedRendering(PrintDocument document)
        {
            if (ConstructBitmaps)
            {
                // Detached at the end so the document does not keep this controller's size once
                // another controller prints it.
                document.QueryPageSettings -= this.QueryPageSettingsEventHandler;
            }
        }

        private void QueryPageSettingsEventHandler(object sender, QueryPageSettingsEventArgs e)
        {
            PrintDocument document = sender as PrintDocument;

            if (document != null)
            {
                // The size is applied only while a FilePrintController drives the document.
                if (document.PrintController is FilePrintController)
                {
                    // PaperSize is in hundredths of an inch, e.g. 850 x 1100 is 8.5 x 11 inches.
                    // PageBounds, and therefore the bitmap, then become 850 x 1100.
                    e.PageSettings.PaperSize = new PaperSize("FilePrintController", width, height);
                }
            }
        }
        /// <summary>
        /// Gets the codec for a giver MimeType
        /// </summary>
        /// <param name="mimeType">a string MimeType</param>
        /// <returns>
        /// Defines as ImageCodecInfo
        /// </returns>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // MIME matching is exact and case-sensitive; null is returned when no encoder matches.
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo encoder in encoders)
            {
                if (encoder.MimeType.Equals(mimeType))
                {
                    return encoder;
                }
            }
            return null;
        }
        /// <summary>
        /// create one bit per pixel image ( suitable for fax)
        /// </summary>
        /// <param name="bmdata">1bbp BitmapData to write to</param>
        /// <param name="x">Column</param>
        /// <param name="y">Row</param>
        /// <param name="color">pixel color to thresh off</param>
        private void SetMonochromePixel(BitmapData bmdata, int x, int y, Color color)
        {
            float intensity = color.GetBrightness();
            // Brightness runs from 0 to 1, and values at or below the threshold are black.
            // Mid-gray 128 has brightness 128/255 ≈ 0.502, so it is white at the default 0.5.
            bool black = intensity <= this.threshold;

            // Eight pixels share a byte. With a stride of 108, pixel x=13, y=2 is byte 2*108 + 1 =
            // 217, and its mask is 0x80 >> 5 = 0x04.
            int pixelByte = y * bmdata.Stride + (x >> 3);

            // The left-most pixel is the high-bit
            byte mask = (byte)(0x80 >> (x & 0x7));

            // Read-modify-write keeps the other seven pixels in the byte.
            byte original = Marshal.ReadByte(bmdata.Scan0, pixelByte);
            if (black)
            {
                // In the default Format1bppIndexed palette, index 0 is black and index 1 is white.
                Marshal.WriteByte(bmdata.Scan0, pixelByte, (byte)((original & ~mask) | (0 & mask)));
            }
            else
            {
                Marshal.WriteByte(bmdata.Scan0, pixelByte, (byte)((original & ~mask) | (mask & mask)));
            }
        }

        /// <summary>
        /// Gets the Color of 1 pixel from source
        /// </summary>
        /// <param name="bmdata">input pixel data</param>
        /// <param name="x">Column</param>
        /// <param name="y">Row</param>
        /// <returns>the color object of the current pixel</returns>
        private Color GetPixelColorRgb24or32(BitmapData bmdata, int x, int y)
        {
            int pixel = 0;
            switch (bmdata.PixelFormat)
            {
                case PixelFormat.Format24bppRgb:
                    // 24 bit rows use three bytes per pixel; the 32 bit formats below use four.
                    pixel = y * bmdata.Stride + x * 3;
                    break;
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                    pixel = (y * bmdata.Stride) + (x * 4);
                    break;
                default:
                    // Only 24 and 32 bit layouts are read; pages from OnStartPage are 32bppArgb.
                    throw new Exception("In memory bitmap must be 24 or 32 BPP");
            }
            // GDI+ stores bytes as blue, green, red (then alpha), so offset 2 is red. Alpha is
            // ignored.
            return Color.FromArgb(
                Marshal.ReadByte(bmdata.Scan0, pixel + 2),
                Marshal.ReadByte(bmdata.Scan0, pixel + 1),
                Marshal.ReadByte(bmdata.Scan0, pixel + 0));

        }
        /// <summary>
        /// Converts a 24 or 32 bit per pixel bitmap to one bit per pixel
        /// </summary>
        /// <param name="bitmap">32 or 24 pixel per bitmap</param>
        /// <returns>1 bmp, has a exact resultion as bitmap</returns>
        private Bitmap To1bbp(Bitmap bitmap)
        {
            Bitmap newBitmap = new Bitmap(
                bitmap.Width,
                bitmap.Height,
                PixelFormat.Format1bppIndexed);

            // The source resolution is copied so the converted page keeps the DPI set in
            // OnStartPage.
            newBitmap.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);

            // The source is locked in its own format so the offsets in GetPixelColorRgb24or32
            // match its real layout.
            BitmapData bmdataSrc = bitmap.LockBits(
                new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadOnly,
                bitmap.PixelFormat);

            BitmapData bmdataDst = newBitmap.LockBits(
                new Rectangle(0, 0, newBitmap.Width, newBitmap.Height),
                ImageLockMode.ReadWrite,
                newBitmap.PixelFormat);

            // Both bitmaps stay locked for the whole loop and are unlocked only afterwards.
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    SetMonochromePixel(bmdataDst, x, y, GetPixelColorRgb24or32(bmdataSrc, x, y));
                }

            }
            bitmap.UnlockBits(bmdataSrc);
            newBitmap.UnlockBits(bmdataDst);

            return newBitmap;
        }
    }
    /// <summary>
    /// Event arguments for the PrintPage event handler. 
    /// </summary>
    public class PrintPageCompleteEventArgs : EventArgs
    {
        #region Private fields
        private Graphics graphics;
        private readonly Rectangle marginBounds;
        private readonly Rectangle pageBounds;
        private readonly PageSettings pageSettings;
        #endregion Private fields

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the PrintPageCompleteEventArgs class.
        /// All parameters are required.
        /// </summary>
        /// <param name="graphics">The graphics surface.</param>
        /// <param name="marginBounds">The rectangular area within the margins of the page.</param>
        /// <param name="pageBounds">The total area of the page.</param>
        /// <param name="pageSettings">Page settings.</param>
        public PrintPageCompleteEventArgs(Graphics graphics, Rectangle marginBounds, Rectangle pageBounds, PageSettings pageSettings)
        {
            // Rectangle is a struct, so the bounds are copies, while graphics and pageSettings are
            // shared references.
            this.graphics = graphics;
            this.marginBounds = marginBounds;
            this.pageBounds = pageBounds;
            this.pageSettings = pageSettings;
        }

        /// <summary>
        /// Initializes a new instance of the PrintPageCompleteEventArgs class based on the arguments
        /// passed into a PrintPageEventArgs instance.
        /// </summary>
        /// <param name="e">PrintPageEventArgs instance.</param>
        public PrintPageCompleteEventArgs(PrintPageEventArgs e)
            : this(e.Graphics, e.MarginBounds, e.PageBounds, e.PageSettings)
        { }

        #endregion Public constructors

        /// <summary>
        /// Gets the Graphics used to paint the item.
        /// </summary>
        /// <value>
        /// The Graphics used to paint the item.
        /// </value>
        public Graphics Graphics
        {
            get
            {
                return graphics;
            }
        }

        /// <summary>
        /// Gets the rectangular area that represents the portion of the page
        /// inside the margins.
        /// </summary>
        /// <value>
        /// The rectangular area that represents the portion of the page
        /// inside the margins.
        /// </value>
        public Rectangle MarginBounds
        {
            get
            {
                return marginBounds;
            }
        }

        /// <summary>
        /// Gets the total area of the page.
        /// </summary>
        /// <value>
        /// The total area of the page.
        /// </value>
        public Rectangle PageBounds
        {
            get
            {
                return pageBounds;
            }
        }

        /// <summary>
        /// Gets the page settings.
        /// </summary>
        /// <value>
        /// The page settings.
        /// </value>
        public PageSettings PageSettings
        {
            get
            {
                return pageSettings;
            }
        }
    }
}
