/*
 * Drives the table style editor through EditStyle on PrintDataTable and PrintListView. The tests
 * check that OK installs a new TableStyle copy while Cancel keeps the old one, and that copies
 * carry hidden rows and do not share columns. Answer queues the user's actions before EditStyle
 * shows the editor and hands back a reader for how much the preview drew.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using BrariRen.Windows.Forms.Design;
using Xunit;

namespace BrariRen.Tests
{
    public class TableStyleEditorTests
    {
        /// <summary>
        /// Once the editor shows: repaints the preview and reads what it drew, picks the named
        /// preset (or none) and closes with the named button.
        /// </summary>
        private static Func<int> Answer(string preset, string button)
        {
            // Stays -1 if the editor never shows.
            int previewInk = -1;
            Ui.WhenShown<TableStyleEditorUI>(ui =>
            {
                Ui.Find<Panel>(ui, "panelPreview").Refresh();
                // The panel is refreshed first; then the private previewImageBmp field is read by
                // reflection and its ink counted.
                Bitmap preview = (Bitmap)typeof(TableStyleEditorUI).GetField("previewImageBmp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
                previewInk = Ui.Ink(preview, new Rectangle(Point.Empty, preview.Size));
                if (preset != null)
                {
                    ListBox styles = Ui.Find<ListBox>(ui, "lstStyles");
                    foreach (TableStyle style in styles.Items)
                        if (style.Name == preset)
                            styles.SelectedItem = style;
                }
                Ui.Click(ui, button);
            });
            // Meant to be read after EditStyle returns, once the handler has run.
            return () => previewInk;
        }

        [Fact]
        public void EditStylePicksAPresetOnOkAndKeepsTheStyleOnCancel()
        {
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            TableStyle original = table.TableStyle;

            Func<int> previewInk = Answer("Standard 2", "btnCancel");
            table.EditStyle();
            Assert.True(previewInk() > 200, "the preview draws the sample table");
            // Cancel leaves the same instance in place, still carrying the default name.
            Assert.Same(original, table.TableStyle);
            Assert.Equal(TableStyle.DefaultStyleName, original.Name);

            Answer("Standard 2", "btnOK");
            table.EditStyle();
            // OK installs a different instance built from the preset, while the original stays the
            // default style.
            Assert.NotSame(original, table.TableStyle);
            Assert.Equal("Standard 2", table.TableStyle.Name);
            Assert.Equal(2, table.TableStyle.RowStyles.Count);
            Assert.True(original.IsDefaultTableStyle);

            PrintListView list = PrintListViewTests.NewPrintListView();
            list.CustomStyle = true;
            Answer("Highlight 1", "btnOK");
            list.EditStyle();
            Assert.Equal("Highlight 1", list.TableStyle.Name);
        }

        [Fact]
        public void CopiesKeepHiddenRowsAndOwnTheirColumns()
        {
            PrintDataTable table = PrintDataTableTests.NewPrintDataTable(null);
            TableStyle striped = PrintDataTableTests.Striped();
            striped.RowStyles[0].Hidden = true;
            table.TableStyle = striped;
            // With no preset picked, OK still replaces the style with a new instance copied from
            // the current one.
            Answer(null, "btnOK");
            table.EditStyle();
            Assert.NotSame(striped, table.TableStyle);
            Assert.True(table.TableStyle.RowStyles[0].Hidden);
            // Changing a column width on the copy leaves the source's 80 unchanged, so the copy
            // has its own columns rather than sharing them.
            table.TableStyle.Columns[0].Width = 10;
            Assert.Equal(80, striped.Columns[0].Width);

            TableStyle copy = new TableStyle();
            copy.CopyFrom(striped);
            copy.Columns[0].Width = 20;
            Assert.Equal(80, striped.Columns[0].Width);
            // RowStyle.CopyFrom carries Hidden over as well.
            BrariRen.Windows.Forms.RowStyle row = new BrariRen.Windows.Forms.RowStyle();
            row.CopyFrom(striped.RowStyles[0]);
            Assert.True(row.Hidden);
        }
    }
}
