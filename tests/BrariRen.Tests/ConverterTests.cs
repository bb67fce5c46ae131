/*
 * Checks the type converters behind the style classes. Each style object should show as its type
 * name in parentheses and rebuild through an InstanceDescriptor, which is the route designer
 * serialization takes. DefaultableBoolean and DefaultableSingle should convert to and from text,
 * following the culture and using an empty string for the default value. A PropertyGrid should be
 * able to expand a RegionStyle's Border into its sides and corners. Rebuild and FindItem are
 * helpers shared by these tests.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using Xunit;
using BorderStyle = BrariRen.Windows.Forms.BorderStyle;
using Margins = BrariRen.Windows.Forms.Margins;

namespace BrariRen.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Asks the value's converter for an InstanceDescriptor and invokes it, so the result is a
        /// new object built from what the descriptor names. The CanConvertTo assert comes first so
        /// that a type without this support fails here rather than with an invalid cast.
        /// </summary>
        private static object Rebuild(object value)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            Assert.True(converter.CanConvertTo(typeof(InstanceDescriptor)));
            InstanceDescriptor descriptor = (InstanceDescriptor)converter.ConvertTo(value, typeof(InstanceDescriptor));
            return descriptor.Invoke();
        }

        [Fact]
        public void StyleObjectsShowTheirTypeAndSerializeThroughConstructors()
        {
            // The line is made invisible and every argument differs from the others, so the
            // rebuilt copy shows whether Visible and the caps are carried over.
            LineStyle line = new LineStyle(Color.Red, DashStyle.Dot, false, 2.5f, DashCap.Round, LineCap.Square, LineCap.Triangle);
            CornerStyle corner = new CornerStyle(new Size(4, 6), CornerType.Mitre, line);
            object[] values = { new BorderStyle(), corner, line, new Margins(), new RegionStyle() };
            foreach (object value in values)
            {
                Assert.Equal("(" + value.GetType().Name + ")", TypeDescriptor.GetConverter(value).ConvertToString(value));
                Assert.IsType(value.GetType(), Rebuild(value));
            }

            // Matching GetCode values between original and copy are the check that the rebuilt
            // line kept its settings.
            LineStyle lineCopy = (LineStyle)Rebuild(line);
            Assert.Equal(line.GetCode(), lineCopy.GetCode());
            Assert.False(lineCopy.Visible);
            CornerStyle cornerCopy = (CornerStyle)Rebuild(corner);
            Assert.Equal(new Size(4, 6), cornerCopy.BorderCornerRadii);
            Assert.Equal(CornerType.Mitre, cornerCopy.CornerType);
            Assert.Equal(line.GetCode(), cornerCopy.LineStyle.GetCode());
        }

        [Fact]
        public void DefaultableValuesConvertToAndFromText()
        {
            TypeConverter booleans = TypeDescriptor.GetConverter(typeof(DefaultableBoolean));
            Assert.Equal(DefaultableBoolean.False, booleans.ConvertFromInvariantString("False"));
            Assert.Equal("Default", booleans.ConvertToInvariantString(DefaultableBoolean.Default));

            TypeConverter singles = TypeDescriptor.GetConverter(typeof(DefaultableSingle));
            Assert.True(singles.CanConvertFrom(typeof(string)));
            // The surrounding spaces are accepted, and the value parses as 2.5 with IsDefault
            // false.
            DefaultableSingle set = (DefaultableSingle)singles.ConvertFromInvariantString(" 2.5 ");
            Assert.False(set.IsDefault);
            Assert.Equal(2.5f, set.Value);
            Assert.Equal("2.5", singles.ConvertToInvariantString(set));
            // The culture passed in decides the decimal separator, so German output writes a
            // comma.
            Assert.Equal("2,5", singles.ConvertToString(null, new CultureInfo("de-DE"), set));
            // An empty string gives the default value, and the default value writes back as an
            // empty string; text that is not a number throws FormatException.
            DefaultableSingle unset = (DefaultableSingle)singles.ConvertFromInvariantString("");
            Assert.True(unset.IsDefault);
            Assert.Equal("", singles.ConvertToInvariantString(unset));
            Assert.Throws<FormatException>(() => singles.ConvertFromInvariantString("wide"));
        }

        [Fact]
        public void PropertyGridExpandsTheBorderOfARegionStyle()
        {
            // The grid sits on a shown form, and the root is reached by climbing Parent links from
            // SelectedGridItem, which is the only item the grid hands over directly.
            using (Form form = new Form())
            {
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();
                grid.SelectedObject = new RegionStyle();

                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                GridItem border = FindItem(root, "Border");
                Assert.NotNull(border);
                Assert.True(border.Expandable);
                Assert.IsType<BorderStyle>(border.Value);
                Assert.NotNull(FindItem(border, "TopLine"));
                Assert.NotNull(FindItem(border, "BottomRightCorner"));
            }
        }

        /// <summary>
        /// Searches depth-first by label, but returns a match from deeper down only when it lies
        /// under a category item. A property nested in an expanded property is therefore found only
        /// by searching from that property, which is why TopLine is looked up from the Border item.
        /// </summary>
        private static GridItem FindItem(GridItem parent, string label)
        {
            foreach (GridItem item in parent.GridItems)
            {
                if (item.Label == label)
                    return item;
                GridItem found = FindItem(item, label);
                if (found != null && item.GridItemType == GridItemType.Category)
                    return found;
            }
            return null;
        }
    }
}
