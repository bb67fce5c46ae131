/*
 * Checks the border model: how the constructor's values for each side land on the four line
 * styles, how visible sides shrink a rectangle, and how the presets, the default style, equality
 * and Clone behave. Each test builds its own objects, so no state is shared between them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BrariRen.Windows.Forms;
using Xunit;
using BorderStyle = BrariRen.Windows.Forms.BorderStyle;

namespace BrariRen.Tests
{
    public class BorderStyleTests
    {
        [Fact]
        public void TheSixValuesASideRunTopRightBottomLeft()
        {
            // Each row of six values is one side, in the order top, right, bottom, left: colour,
            // style code, visible, width, padding, spacing. The asserts below show style codes 1
            // and 2 coming back as Dash and Dot.
            BorderStyle border = new BorderStyle(
                Color.Red.ToArgb(), 1, true, 1, 2, 3,
                Color.Green.ToArgb(), 0, false, 2, 0, 0,
                Color.Blue.ToArgb(), 2, true, 3, 0, 0,
                Color.Gray.ToArgb(), 0, true, 4, 0, 0);
            Assert.Equal(Color.Red.ToArgb(), border.TopLine.Color.ToArgb());
            Assert.Equal(DashStyle.Dash, border.TopLine.Style);
            Assert.Equal(2f, border.TopLine.Padding);
            Assert.Equal(3f, border.TopLine.Spacing);
            Assert.False(border.RightLine.Visible);
            Assert.Equal(DashStyle.Dot, border.BottomLine.Style);
            // Worked through for the subtraction below: top takes 3 + 1 + 2 = 6, so 10 becomes 16.
            // Left takes a width of 4, so 10 becomes 14. The hidden right edge stays at 100, and
            // bottom takes its width of 3, so 100 becomes 97.
            Assert.Equal(4f, border.LeftLine.Width);

            // Each visible side takes spacing + width + padding; a hidden side takes nothing.
            Assert.Equal(Rectangle.FromLTRB(14, 16, 100, 97), border.SubtractBorders(new Rectangle(10, 10, 90, 90)));
        }

        [Fact]
        public void PresetsDefaultsAndCopies()
        {
            BorderStyle none = BorderStyle.BorderNone();
            Assert.False(none.HasVisibleBorder);
            // BorderNone is not the default style, while a default-constructed style is both
            // default and visible, so the two compare unequal.
            Assert.False(none.IsDefaultBorderStyle);
            Assert.True(new BorderStyle().IsDefaultBorderStyle);
            Assert.True(new BorderStyle().HasVisibleBorder);
            // Two separate BorderNone calls compare equal, so equality compares values rather than
            // references.
            Assert.Equal(none, BorderStyle.BorderNone());
            Assert.NotEqual(none, new BorderStyle());

            BorderStyle top = BorderStyle.BorderVisibleCornersTop(Color.Blue, 2, DashStyle.Solid, CornerType.Round);
            Assert.True(top.TopLeftCorner.LineStyle.Visible && top.TopRightCorner.LineStyle.Visible);
            Assert.False(top.BottomLeftCorner.LineStyle.Visible || top.BottomRightCorner.LineStyle.Visible);
            Assert.Equal(CornerType.Round, top.TopRightCorner.CornerType);
            BorderStyle bottom = BorderStyle.BorderVisibleCornersBottom(Color.Blue, 2, DashStyle.Solid, CornerType.Mitre);
            Assert.Equal(CornerType.Mitre, bottom.BottomLeftCorner.CornerType);
            Assert.Equal(CornerType.Normal, bottom.TopLeftCorner.CornerType);

            // Clone makes new side objects, so widening the copy's right line makes the two
            // unequal and leaves the original at 2.
            BorderStyle copy = (BorderStyle)top.Clone();
            Assert.NotSame(top.TopLine, copy.TopLine);
            Assert.Equal(top, copy);
            copy.RightLine.Width = 5;
            Assert.NotEqual(top, copy);
            Assert.Equal(2f, top.RightLine.Width);

            // ResetBorder gives a value equal to BorderNone, not the style built by the default
            // constructor.
            RegionStyle style = new RegionStyle();
            style.Border = copy;
            style.ResetBorder();
            Assert.Equal(BorderStyle.BorderNone(), style.Border);
        }
    }
}
