/*
 * Hosts a real PropertyGrid on a shown form to check how the library's types appear in it: which
 * properties expand, and which standard values their converters offer. Show selects an object and
 * returns the root grid item, and Find walks down from there to a property by its label. The
 * second test also drives the collection editor's form through Ui.WhenShown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BrariRen.Windows.Forms;
using BrariRen.Windows.Forms.Design;
using Xunit;
using RowStyle = BrariRen.Windows.Forms.RowStyle;

namespace BrariRen.Tests
{
    public class PropertyGridTests
    {
        private static GridItem Show(Form form, object selected)
        {
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            form.Controls.Add(grid);
            form.Show();
            // SelectedGridItem can be any item; walking Parent up until it is null gives the root
            // that Find searches from.
            grid.SelectedObject = selected;
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            return root;
        }

        /// <summary>
        /// Depth-first search that returns the first Property item with this label, descending only
        /// into Category items, so a sub-property is found only when its parent property is passed
        /// in, as with Find(tableStyle, ...); returns null when nothing matches.
        /// </summary>
        private static GridItem Find(GridItem parent, string label)
        {
            foreach (GridItem item in parent.GridItems)
            {
                if (item.Label == label && item.GridItemType == GridItemType.Property)
                    return item;
                if (item.GridItemType == GridItemType.Category)
                {
                    GridItem found = Find(item, label);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only at the direct children of root, not nested controls; returns null when no
        /// button has that text.
        /// </summary>
        private static Button ButtonWithText(Control root, string text)
        {
            foreach (Control c in root.Controls)
            {
                Button button = c as Button;
                if (button != null && button.Text == text)
                    return button;
            }
            return null;
        }

        [Fact]
        public void TableStyleExpandsAndDataSourceListsTheContainersTablesAndViews()
        {
            Container container = new Container();
            DataTable orders = PrintDataTableTests.Orders(3);
            DataView view = new DataView(orders);
            container.Add(orders, "orders");
            container.Add(view, "ordersView");
            container.Add(new Panel(), "panel");
            PrintDataTable print = PrintDataTableTests.NewPrintDataTable(container);

            using (Form form = new Form())
            {
                GridItem root = Show(form, print);
                GridItem tableStyle = Find(root, "TableStyle");
                Assert.True(tableStyle.Expandable);
                Assert.NotNull(Find(tableStyle, "RowStyles"));
                Assert.True(Find(tableStyle, "BorderStyle").Expandable);

                GridItem dataSource = Find(root, "DataSource");
                // The grid item itself is passed as the converter's ITypeDescriptorContext.
                ICollection values = dataSource.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)dataSource);
                // The list starts with null, then holds the container's DataTable and DataView in
                // the order they were added; the Panel is left out.
                Assert.Equal(new object[] { null, orders, view }, new ArrayList(values).ToArray());
            }
        }

        [Fact]
        public void CellStyleNameOffersTheRowsStyleNames()
        {
            RowStyle row = new RowStyle();
            row.CellStyles.Add(new CellStyle("lhs", null, Color.White, Color.Black, null));
            row.CellStyles.Add(new CellStyle("rhs", null, Color.White, Color.Black, null));

            using (Form form = new Form())
            {
                GridItem mappings = Find(Show(form, row), "CellStyleMappings");
                UITypeEditor editor = (UITypeEditor)mappings.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                ServiceContainer services = new ServiceContainer();
                // A RuntimeContext over the test form is registered as the
                // IWindowsFormsEditorService the collection editor asks for.
                services.AddService(typeof(IWindowsFormsEditorService), new RuntimeContext(form, null));

                string[] offered = null;
                // The handler is registered before EditValue and runs once a form other than the
                // test form is shown, which is the collection editor's form.
                Ui.WhenShown<Form>(collectionForm =>
                {
                    // After Add, the new entry's properties are read from the editor's own
                    // PropertyGrid.
                    ButtonWithText(collectionForm, "Add").PerformClick();
                    PropertyGrid itemGrid = Ui.Find<PropertyGrid>(collectionForm, "PropertyGrid");
                    GridItem root = itemGrid.SelectedGridItem;
                    while (root.Parent != null)
                        root = root.Parent;
                    GridItem name = Find(root, "CellStyleName");
                    ICollection values = name.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)name);
                    offered = (string[])new ArrayList(values).ToArray(typeof(string));
                    ButtonWithText(collectionForm, "OK").PerformClick();
                }, shown => shown != form);
                editor.EditValue((ITypeDescriptorContext)mappings, services, mappings.Value);

                // "(default)" comes first, then the row's CellStyles names in the order they were
                // added.
                Assert.Equal(new[] { "(default)", "lhs", "rhs" }, offered);
                // OK commits the one mapping added in the editor.
                Assert.Equal(1, row.CellStyleMappings.Count);
            }
        }
    }
}
