/*
 * Tests the border style editor's dialog by operating it from code while EditValue runs. Edit
 * registers a RuntimeContext as the editor service, passes the test's actions to Ui.WhenShown and
 * returns EditValue's result. Each test's actions set controls in the BorderStyleEditorUI and
 * press a closing button before the result is checked. The cases are OK after applying a preset
 * with a picked colour and corner, Cancel, a RegionStyle given on its own, and closing the colour
 * drop-down by Escape or by deactivation.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BrariRen.Windows.Forms;
using BrariRen.Windows.Forms.Design;
using Xunit;
using BorderStyle = BrariRen.Windows.Forms.BorderStyle;

namespace BrariRen.Tests
{
    public class BorderStyleEditorTests
    {
        private static object Edit(BorderStyle value, Action<BorderStyleEditorUI> user)
        {
            // The same RuntimeContext is both the type descriptor context passed to EditValue and
            // the IWindowsFormsEditorService that the service container hands out.
            RuntimeContext context = new RuntimeContext(null, null);
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(IWindowsFormsEditorService), context);
            Ui.WhenShown(user);
            return new BorderStyleEditor().EditValue(context, services, value);
        }

        [Fact]
        public void ApplyCopiesThePresetWithTheChosenSettingsAndOkReturnsTheCopy()
        {
            BorderStyle original = BorderStyle.BorderVisible(Color.Black, 3, DashStyle.Dash, CornerType.Normal);
            // Measured from a bitmap of the presets list, leaving the rightmost 20 pixels out of
            // the rectangle; the assertion requires it to exceed 100.
            int presetInk = 0;
            object result = Edit(original, ui =>
            {
                ListBox presets = Ui.Find<ListBox>(ui, "listPredefined");
                using (Bitmap shot = new Bitmap(presets.Width, presets.Height))
                {
                    presets.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    presetInk = Ui.Ink(shot, new Rectangle(0, 0, shot.Width - 20, shot.Height));
                }

                // The colour drop-down: pick Red from the Web list and let the mouse go.
                Ui.WhenShown<Form>(dropDown =>
                {
                    // The drop-down's first control is a tab control whose second page holds the
                    // Web colour list, so this path depends on that layout.
                    ListBox web = (ListBox)((TabControl)dropDown.Controls[0]).TabPages[1].Controls[0];
                    web.SelectedItem = Color.Red;
                    // OnMouseUp is protected, so it is invoked by reflection to stand in for
                    // releasing a left click at (5, 5) on the list.
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(web, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                }, form => form.GetType() == typeof(Form));
                // The drop-down's Ui.WhenShown call comes before the click on btnDropdown, and its
                // predicate matches only a plain Form, not a subclass of it.
                Ui.Click(ui, "btnDropdown");

                Ui.Find<RadioButton>(ui, "rbCornerLarge").Checked = true;
                presets.SelectedIndex = 2;
                Ui.Click(ui, "btnApplyPredefined");
                Ui.Click(ui, "button1");
            });

            Assert.True(presetInk > 100, "the presets list draws its borders");
            BorderStyle edited = Assert.IsType<BorderStyle>(result);
            // A new instance must come back, and the original still has a Normal corner, so Apply
            // worked on a copy.
            Assert.NotSame(original, edited);
            Assert.Equal(CornerType.Normal, original.TopLeftCorner.CornerType);
            // Every corner must be Round with 20x20 radii after rbCornerLarge, and red; colours
            // compare by ARGB because a named Red and an equal unnamed colour are not Equal.
            foreach (CornerStyle corner in edited.GetCorners())
            {
                Assert.Equal(CornerType.Round, corner.CornerType);
                Assert.Equal(new Size(20, 20), corner.BorderCornerRadii);
                Assert.Equal(Color.Red.ToArgb(), corner.LineStyle.Color.ToArgb());
            }
            // Every side must be visible and red, and keep the Dash pattern and width 3 that the
            // original had.
            foreach (LineStyle side in edited.GetSides())
            {
                Assert.True(side.Visible);
                Assert.Equal(Color.Red.ToArgb(), side.Color.ToArgb());
                Assert.Equal(DashStyle.Dash, side.Style);
                Assert.Equal(3f, side.Width);
            }
        }

        [Fact]
        public void ARegionStyleGivenAloneBringsItsBorder()
        {
            RegionStyle region = new RegionStyle();
            region.Border = BorderStyle.BorderVisible(Color.Red, 2, DashStyle.Solid, CornerType.Normal);
            // Hiding only the left line lets the check boxes show they follow this border: btnLeft
            // unchecked, btnTop checked.
            region.Border.LeftLine.Visible = false;
            using (BorderStyleEditorUI ui = new BorderStyleEditorUI(new RuntimeContext(null, null)))
            {
                ui.RegionStyle = region;
                // Setting RegionStyle alone must make BorderStyle the same instance as the
                // region's border, not a copy.
                Assert.Same(region.Border, ui.BorderStyle);
                Assert.False(Ui.Find<CheckBox>(ui, "btnLeft").Checked);
                Assert.True(Ui.Find<CheckBox>(ui, "btnTop").Checked);
            }
        }

        [Fact]
        public void CancelReturnsTheOriginal()
        {
            BorderStyle original = new BorderStyle();
            object result = Edit(original, ui =>
            {
                // The top check box is cleared before Cancel; the original's top line staying
                // visible shows the change never reached it.
                Ui.Find<CheckBox>(ui, "btnTop").Checked = false;
                Ui.Click(ui, "button2");
            });
            Assert.Same(original, result);
            Assert.True(original.TopLine.Visible);
        }

        [Fact]
        public void EscapeOrLosingTheFocusClosesTheColourDropDownAndKeepsTheColour()
        {
            BorderStyle original = BorderStyle.BorderVisible(Color.Blue, 1, DashStyle.Solid, CornerType.Normal);
            // Collects a word for each way that left the drop-down open; the test requires it to
            // stay empty.
            string left = "";
            object result = Edit(original, ui =>
            {
                // Opens the drop-down twice, first closing it by Escape, then by deactivation.
                foreach (bool escape in new[] { true, false })
                {
                    Ui.WhenShown<Form>(dropDown =>
                    {
                        // Escape pressed in the colour list, or the focus moving to the dialog.
                        Control web = ((TabControl)dropDown.Controls[0]).TabPages[1].Controls[0];
                        // 0x100 is WM_KEYDOWN, sent to the colour list's protected WndProc by
                        // reflection; the other branch invokes the form's protected OnDeactivate
                        // the same way.
                        if (escape)
                            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                                .Invoke(web, new object[] { Message.Create(web.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero) });
                        else
                            typeof(Form).GetMethod("OnDeactivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dropDown, new object[] { EventArgs.Empty });
                        // Pumps messages so any close caused by the key or the deactivation is
                        // handled before Visible is checked.
                        Application.DoEvents();
                        if (dropDown.Visible)
                        {
                            left += escape ? "escape " : "focus ";
                            // A drop-down still open is closed here so the test can go on; the
                            // recorded word then fails the final assertion.
                            dropDown.Close();
                        }
                    }, form => form.GetType() == typeof(Form));
                    Ui.Click(ui, "btnDropdown");
                }
                // button1 returns the result, whose sides must all still be blue.
                Ui.Click(ui, "button1");
            });

            Assert.Equal("", left);
            foreach (LineStyle side in Assert.IsType<BorderStyle>(result).GetSides())
                Assert.Equal(Color.Blue.ToArgb(), side.Color.ToArgb());
        }
    }
}
