/*
 * Builds a form of docked data controls and a print chain with one print document per control,
 * then prints that chain when the form is shown. The constructor fills the sample data, docks the
 * controls and adds the documents in the order they print, and it attaches a banner handler to the
 * chain's PrintPage event. OnShown formats the notes, points the chain at a file print controller
 * and prints, and PaintBanner runs during that call. Closing the form afterwards ends
 * Application.Run in Main.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using BrariRen.Printing;
using BrariRen.Windows.Forms;

namespace BrariRen.Example
{
    /// <summary>
    /// A small report window: once shown, it prints itself through a PrintChainManager to PNG
    /// pages in the folder given on the command line (default: pages), then closes.
    /// </summary>
    public class ReportForm : Form
    {
        private readonly string folder;
        private readonly RegionStyle banner = new RegionStyle();
        private readonly PrintChainManager chain = new PrintChainManager();
        private readonly DataTable orders = new DataTable("Orders");
        private readonly ListView customers = new ListView();
        private readonly TreeView cities = new TreeView();
        private readonly RichTextBox notes = new RichTextBox();
        private readonly Panel summary = new Panel();

        public ReportForm(string folder)
        {
            this.folder = folder;
            Text = "BrariRen example";

            // Every page opens with a banner painted by RegionPainter.
            banner.BackColor = Color.SteelBlue;
            // FadeColor and FillType set how the banner background blends with BackColor;
            // Margins.All insets the text area by 12 on each side, and PaintBanner subtracts these
            // margins before drawing text.
            banner.FadeColor = Color.White;
            banner.FillType = FillType.Horizontal;
            banner.Border = BrariRen.Windows.Forms.BorderStyle.BorderVisible(Color.Navy, 2, DashStyle.Solid, CornerType.Round);
            banner.Font = new Font("Arial", 16f, FontStyle.Bold);
            banner.ForeColor = Color.Navy;
            banner.TextAlignment = ContentAlignment.MiddleLeft;
            banner.Margins.All = 12;
            // Attached here, before Print runs in OnShown, so the banner handler is already in
            // place when the first page is printed.
            chain.PrintPage += PaintBanner;

            // The data the window shows: a table of orders and a list of customers.
            orders.Columns.Add("Order", typeof(int));
            orders.Columns.Add("Customer", typeof(string));
            orders.Columns.Add("Amount", typeof(decimal));
            // Thirty orders numbered 1001 to 1030 go round robin to Customer 1 to 7 by i % 7 + 1,
            // with amount 12.5 times i; for i = 8 that is order 1008, Customer 2, amount 100.0.
            for (int i = 1; i <= 30; i++)
                orders.Rows.Add(1000 + i, "Customer " + (i % 7 + 1), 12.5m * i);
            customers.View = View.Details;
            customers.GridLines = true;
            customers.Dock = DockStyle.Fill;
            customers.Columns.Add("Name", 120);
            customers.Columns.Add("City", 100);
            customers.Columns.Add("Orders", 60, HorizontalAlignment.Right);
            for (int i = 1; i <= 7; i++)
                customers.Items.Add(new ListViewItem(new[] { "Customer " + i, i % 2 == 0 ? "Lisbon" : "Porto", (30 / 7 + (i <= 30 % 7 ? 1 : 0)).ToString() }));
            Controls.Add(customers);
            foreach (ListViewItem item in customers.Items)
            {
                // Find searches only top-level nodes by key, and Add uses the city as both key and
                // text so later lookups find it; this gives one node per city, with each customer
                // added beneath it.
                TreeNode[] city = cities.Nodes.Find(item.SubItems[1].Text, false);
                TreeNode node = city.Length > 0 ? city[0] : cities.Nodes.Add(item.SubItems[1].Text, item.SubItems[1].Text);
                node.Nodes.Add(item.Text);
            }
            cities.Dock = DockStyle.Left;
            Controls.Add(cities);
            notes.Dock = DockStyle.Bottom;
            Controls.Add(notes);
            Label total = new Label();
            total.Text = "Orders this quarter: " + orders.Rows.Count;
            total.AutoSize = true;
            total.Location = new Point(8, 8);
            summary.Controls.Add(total);
            summary.Dock = DockStyle.Top;
            summary.Height = 40;
            // Docked controls are laid out from the last one added to the first, so the summary
            // takes the top strip first, then notes the bottom, cities the left, and customers
            // fills what remains.
            Controls.Add(summary);

            // The chain prints the summary panel, the orders, the customers, their cities and the
            // notes one below the other (the trial dialog shows
            // when the first PrintAdapter is made).
            PrintForm summaryPrint = new PrintForm();
            summaryPrint.BodyContainer = summary;
            // The panel is given a light yellow colour for the printout only; its screen colour is
            // not changed.
            summaryPrint.SetBackColorWhilePrinting(summary, Color.LightYellow);
            chain.Documents.Add(summaryPrint);
            PrintDataTable ordersPrint = new PrintDataTable();
            ordersPrint.DataSource = orders;
            PrintListView customersPrint = new PrintListView();
            customersPrint.ListViewControl = customers;
            PrintTreeView citiesPrint = new PrintTreeView();
            citiesPrint.TreeViewControl = cities;
            chain.Documents.Add(ordersPrint);
            chain.Documents.Add(customersPrint);
            chain.Documents.Add(citiesPrint);
            PrintRichTextBox notesPrint = new PrintRichTextBox();
            notesPrint.RichTextBoxControl = notes;
            chain.Documents.Add(notesPrint);
            chain.Gap = 20;
        }

        private void PaintBanner(object sender, PrintPageEventArgs e)
        {
            // The banner sits in the top margin, starting 20 below the page top, with a height of
            // the top margin minus 40, across the margin width; a top margin of 100 gives a band
            // from 20 to 80.
            Rectangle band = new Rectangle(e.MarginBounds.Left, e.PageBounds.Top + 20, e.MarginBounds.Width, e.MarginBounds.Top - 40);
            using (RegionPainter painter = new RegionPainter(this, banner))
            {
                painter.PaintBackground(e.Graphics, true, band);
                painter.PaintBorder(e.Graphics, true, band);
                painter.PaintText(this, e.Graphics, true, RegionPainter.SubtractMargins(band, banner.Margins), "Quarterly report, page " + chain.PageNumber);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Mono drops a RichTextBox's formatting when its window is made, so the notes are
            // written once it is shown.
            notes.Text = "Notes. Orders from Porto grew this quarter; three invoices are still open.";
            // Selects the 29 characters starting at "three", exactly "three invoices are still
            // open", so only that phrase turns bold red.
            notes.Select(notes.Text.IndexOf("three"), 29);
            notes.SelectionFont = new Font(notes.Font, FontStyle.Bold);
            notes.SelectionColor = Color.Red;

            // The folder must exist before pages are written into it; CreateDirectory does nothing
            // if it already exists.
            Directory.CreateDirectory(folder);
            chain.PrintController = new FilePrintController(Path.Combine(folder, "page"), ImageFormat.Png);
            chain.Print();
            Console.WriteLine("Printed {0} page(s) to {1}", chain.PageNumber, Path.GetFullPath(folder));
            // Closing the only form ends Application.Run, so the program exits once printing
            // returns.
            Close();
        }

        [STAThread]
        public static void Main(string[] args)
        {
            // With no argument the pages go to a folder named pages, resolved against the working
            // directory.
            Application.Run(new ReportForm(args.Length > 0 ? args[0] : "pages"));
        }
    }
}
