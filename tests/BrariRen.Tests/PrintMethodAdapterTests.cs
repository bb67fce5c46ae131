/*
 * Tests the adapters that draw single controls, and the registry in PrintForm that picks one
 * adapter for each control type. LabelAdapter and PrintableBox are test doubles that
 * PrintFormTests also uses. LabelAdapter records the names of the labels it is handed instead of
 * drawing them. PrintableBox prints itself through IPrintableControl as a square in its back
 * colour. NameBox derives from TextBox so the tests can check that a subclass gets its base type's
 * adapter.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrariRen.Printing;
using BrariRen.Windows.Forms;
using Xunit;

namespace BrariRen.Tests
{
    /// <summary>
    /// A print method of the tests' own for Labels, recording what it prints.
    /// </summary>
    internal class LabelAdapter : PrintMethodBase
    {
        public readonly System.Collections.Generic.List<string> Printed = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Claiming Label makes PrintForm send labels here once the adapter is added. A second
        /// adapter claiming Label then conflicts with it.
        /// </summary>
        protected override void InitializeKnownTypes()
        {
            AddSupportedType(typeof(Label));
        }

        /// <summary>
        /// Nothing is drawn, so labels leave no ink on the page. Printed shows which labels reached
        /// the adapter.
        /// </summary>
        public override void PrintControl(Graphics graphics, Control control, Rectangle bounds, PrintFlags printFlags)
        {
            Printed.Add(control.Name);
        }

        /// <summary>
        /// Exposes the protected static conversion of PrintFlags into WM_PRINT bits for the test.
        /// </summary>
        public static long WMPrintBits(PrintFlags printFlags)
        {
            return ConvertPrintFlags(printFlags);
        }
    }

    /// <summary>
    /// Prints itself as a square in its BackColor, magenta.
    /// </summary>
    internal class PrintableBox : Control, IPrintableControl
    {
        public PrintableBox()
        {
            BackColor = Color.Magenta;
        }

        public void PrintBackground(Graphics graphics, Point location) { }

        /// <summary>
        /// Fills its own size at the given location with the current BackColor, so a print-time
        /// colour shows up on the page. printChildren is ignored.
        /// </summary>
        public void Print(Graphics graphics, Point location, bool printChildren)
        {
            using (Brush brush = new SolidBrush(BackColor))
                graphics.FillRectangle(brush, new Rectangle(location, Size));
        }

        /// <summary>
        /// Always reports itself as visible for printing, and the setter discards the value it is
        /// given.
        /// </summary>
        public bool VisibleOnPrintout { get { return true; } set { } }
    }

    internal class NameBox : TextBox
    {
    }

    public class PrintMethodAdapterTests
    {
        private static string AdapterFor(PrintForm form, Type type)
        {
            // Returns only the class name of the adapter chosen for the type, so the tests can
            // compare it with a string.
            return form.GetPrintMethodForType(type).GetType().Name;
        }

        [Fact]
        public void TheRegistryPicksAnAdapterByType()
        {
            // TextBox and its subclass NameBox get the same adapter. IPrintableControl types,
            // Label, AxHost and plain object each resolve to a different one, and object falls to
            // PrintMethodNone.
            PrintForm form = new PrintForm();
            Assert.Equal("PrintMethodPrint_TextBox", AdapterFor(form, typeof(TextBox)));
            Assert.Equal("PrintMethodPrint_TextBox", AdapterFor(form, typeof(NameBox)));
            Assert.Equal("PrintMethodPrintableControl", AdapterFor(form, typeof(PrintableBox)));
            Assert.Equal("PrintMethodPrint", AdapterFor(form, typeof(Label)));
            Assert.Equal("PrintMethodOleDraw", AdapterFor(form, typeof(AxHost)));
            Assert.Equal("PrintMethodNone", AdapterFor(form, typeof(object)));

            LabelAdapter labels = new LabelAdapter();
            form.AddPrintMethod(labels);
            Assert.Same(labels, form.GetPrintMethodForControl(new Label()));

            LabelAdapter second = new LabelAdapter();
            // A second adapter claiming Label is rejected, and the message names both adapters.
            ArgumentException duplicate = Assert.Throws<ArgumentException>(() => form.AddPrintMethod(second));
            Assert.Equal("The type System.Windows.Forms.Label is claimed by both BrariRen.Tests.LabelAdapter and BrariRen.Tests.LabelAdapter.", duplicate.Message);
            form.RemovePrintMethod(second);

            // Once the custom adapter is removed, labels go back to the built-in PrintMethodPrint.
            form.RemovePrintMethod(labels);
            Assert.Equal("PrintMethodPrint", AdapterFor(form, typeof(Label)));

            // WM_PRINT asks for the client area when only that is wanted.
            Assert.Equal((long)PrintFlags.PRF_CLIENT, LabelAdapter.WMPrintBits(PrintFlags.PrintClientArea));
        }

        [Fact]
        public void HandDrawingAdaptersDrawTheirControls()
        {
            // The controls are shown in a host form before drawing. Each case gives an adapter, a
            // control and a rectangle that must contain more than 20 ink pixels. The combo box is
            // checked twice: for its text at the left and for its drop-down button in the
            // rightmost 18 pixels.
            using (Form host = new Form())
            {
                TextBox text = new TextBox();
                text.Name = "notes";
                text.Multiline = true;
                text.Size = new Size(200, 50);
                text.Text = "first line\r\nsecond line";
                ComboBox combo = new ComboBox();
                combo.Width = 150;
                combo.Text = "Porto";
                DateTimePicker date = new DateTimePicker();
                date.Value = new DateTime(2026, 12, 13);
                RichTextBox rich = new RichTextBox();
                rich.Size = new Size(150, 60);
                rich.Text = "Rich text that wraps onto a second line";
                DataTable table = PrintDataTableTests.Orders(3);
                DataGrid grid = new DataGrid();
                grid.Size = new Size(300, 150);
                grid.CaptionText = "Orders";
                grid.DataSource = table;
                host.Controls.AddRange(new Control[] { text, combo, date, rich, grid });
                host.Show();

                // Each control, drawn into a bitmap of its own size: where its parts must show ink.
                object[][] cases =
                {
                    new object[] { new PrintMethodPrint_TextBox(), text, new Rectangle(3, 20, 80, 15) },
                    new object[] { new PrintMethodPrint_ComboBox(), combo, new Rectangle(3, 3, 40, combo.Height - 6) },
                    new object[] { new PrintMethodPrint_ComboBox(), combo, new Rectangle(combo.Width - 18, 3, 15, combo.Height - 6) },
                    new object[] { new PrintMethodPrint_DateTimePicker(), date, new Rectangle(3, 3, 120, date.Height - 6) },
                    new object[] { new PrintMethodPrint_RichTextBox(), rich, new Rectangle(3, 20, 60, 15) },
                    new object[] { new PrintMethodPrint_DataGrid(), grid, new Rectangle(60, 50, 100, 60) },
                };
                foreach (object[] c in cases)
                {
                    Control control = (Control)c[1];
                    using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        ((IPrintMethodAdapter)c[0]).Print(g, control, new Rectangle(Point.Empty, control.Size), 0);
                        Assert.True(Ui.Ink(bitmap, (Rectangle)c[2]) > 20, control.GetType().Name + " at " + c[2]);
                        if (control == grid)
                            Assert.True(Ui.Count(bitmap, new Rectangle(3, 3, 200, 15), SystemColors.ActiveCaption, 10) > 500, "caption");
                    }
                }

                // A hidden text box throws a ControlVisibilityException unless
                // IgnoreVisibilityErrors is passed. Handing a ComboBox to the TextBox adapter
                // throws an InvalidTypeException.
                text.Visible = false;
                PrintMethodPrint_TextBox textBoxes = new PrintMethodPrint_TextBox();
                using (Bitmap bitmap = new Bitmap(200, 50))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    ControlVisibilityException hidden = Assert.Throws<ControlVisibilityException>(() => textBoxes.Print(g, text, new Rectangle(0, 0, 200, 50), 0));
                    Assert.Equal("The control 'notes' is not visible, so BrariRen.Printing.PrintMethodPrint_TextBox cannot print it.", hidden.Message);
                    textBoxes.Print(g, text, new Rectangle(0, 0, 200, 50), PrintFlags.IgnoreVisibilityErrors);

                    InvalidTypeException wrongType = Assert.Throws<InvalidTypeException>(() => textBoxes.Print(g, combo, new Rectangle(0, 0, 200, 50), 0));
                    Assert.Equal("BrariRen.Printing.PrintMethodPrint_TextBox cannot print this control; it prints System.Windows.Forms.TextBox.", wrongType.Message);
                }
            }
        }

        [Fact]
        public void PrintMethodNoneDrawsItsNoticeUnlessTurnedOff()
        {
            Label label = new Label();
            label.Size = new Size(200, 60);
            // PrintMethodNone draws its notice (more than 100 ink pixels) when constructed with
            // true, and leaves the bitmap blank when constructed with false.
            foreach (bool show in new[] { true, false })
            {
                using (Bitmap bitmap = new Bitmap(200, 60))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    PrintMethodNone none = new PrintMethodNone(show);
                    none.Print(g, label, new Rectangle(0, 0, 200, 60), 0);
                    Assert.Equal(show, Ui.Ink(bitmap, new Rectangle(0, 0, 200, 60)) > 100);
                }
            }
        }
    }
}
