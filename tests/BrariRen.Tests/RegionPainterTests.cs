/*
 * Paints RegionStyle settings through RegionPainter onto a 200 by 100 white bitmap and checks
 * single pixels and ink counts. The tests cover each gradient fill, border sides and corners, text
 * aligned inside margins, and the exception messages for bad arguments. Paint creates the bitmap
 * and a painter owned by a new Panel, and hands both to a callback that makes one paint call. The
 * tests then read the returned bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using BrariRen.Windows.Forms;
using Xunit;
using BorderStyle = BrariRen.Windows.Forms.BorderStyle;

namespace BrariRen.Tests
{
    public class RegionPainterTests
    {
        /// <summary>
        /// Clearing to white first means any non-white pixel comes from the callback; the painter
        /// and Graphics are disposed before returning, so the caller only has to dispose of the
        /// bitmap.
        /// </summary>
        private static Bitmap Paint(RegionStyle style, Rectangle bounds, Action<RegionPainter, Graphics> paint)
        {
            Bitmap bitmap = new Bitmap(200, 100);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (RegionPainter painter = new RegionPainter(new Panel(), style))
            {
                g.Clear(Color.White);
                paint(painter, g);
            }
            return bitmap;
        }

        [Fact]
        public void EachFillTypeFillsFromBackColorToFadeColor()
        {
            Rectangle all = new Rectangle(0, 0, 200, 100);
            // For each fill: the point that takes BackColor and the point that takes FadeColor.
            object[][] cases =
            {
                new object[] { FillType.Solid, new Point(5, 5), new Point(190, 90) },
                new object[] { FillType.Vertical, new Point(100, 3), new Point(100, 95) },
                new object[] { FillType.Horizontal, new Point(3, 50), new Point(195, 50) },
                new object[] { FillType.ForwardDiagonal, new Point(3, 3), new Point(195, 95) },
                new object[] { FillType.BackwardDiagonal, new Point(195, 3), new Point(3, 95) },
            };
            // The sample points show each gradient's direction: Vertical runs top to bottom,
            // Horizontal left to right, ForwardDiagonal top-left to bottom-right, and
            // BackwardDiagonal top-right to bottom-left.
            foreach (object[] c in cases)
            {
                RegionStyle style = new RegionStyle();
                style.BackColor = Color.Blue;
                style.FadeColor = Color.Yellow;
                style.FillType = (FillType)c[0];
                Bitmap b = Paint(style, all, (p, g) => p.PaintBackground(g, false, all));
                Point back = (Point)c[1], fade = (Point)c[2];
                Assert.True(Ui.Near(b.GetPixel(back.X, back.Y), Color.Blue, 40), c[0] + " at back");
                // Solid uses only BackColor, so its second point also expects blue.
                Color expectedFade = (FillType)c[0] == FillType.Solid ? Color.Blue : Color.Yellow;
                Assert.True(Ui.Near(b.GetPixel(fade.X, fade.Y), expectedFade, 40), c[0] + " at fade");
            }

            RegionStyle none = new RegionStyle();
            Bitmap blank = Paint(none, all, (p, g) => p.PaintBackground(g, false, all));
            // A default RegionStyle paints nothing on the white bitmap.
            Assert.Equal(0, Ui.Ink(blank, all));
            // The dimmed background is grey whatever the fill.
            Bitmap dim = Paint(none, all, (p, g) => p.PaintBackgroundDim(g, false, all));
            Assert.True(Ui.Near(dim.GetPixel(100, 50), Color.Gray, 10));
        }

        [Fact]
        public void BorderDrawsVisibleSidesAndEachCornerType()
        {
            Rectangle r = new Rectangle(10, 10, 180, 80);
            RegionStyle style = new RegionStyle();
            // A red, 2-pixel, solid border with round corners; the next lines hide the left side
            // and one corner's line, and give two corners other types, so the round, mitre and
            // normal corners are each checked once.
            BorderStyle border = BorderStyle.BorderVisible(Color.Red, 2, DashStyle.Solid, CornerType.Round);
            border.LeftLine.Visible = false;
            border.BottomLeftCorner.LineStyle.Visible = false;
            border.TopRightCorner.CornerType = CornerType.Mitre;
            border.BottomRightCorner.CornerType = CornerType.Normal;
            style.Border = border;
            Bitmap b = Paint(style, r, (p, g) => p.PaintBorder(g, false, r));

            // The 180 by 80 rectangle at (10, 10) puts the top side near y = 10 and the right side
            // near x = 189, which the sampled strips straddle.
            Assert.True(Ui.Count(b, new Rectangle(60, 9, 80, 4), Color.Red) > 100, "top line");
            Assert.True(Ui.Count(b, new Rectangle(186, 40, 5, 20), Color.Red) > 20, "right line");
            // The hidden left side leaves no red in the strip around x = 10.
            Assert.Equal(0, Ui.Count(b, new Rectangle(8, 40, 6, 20), Color.Red));
            // Round top-left: the arc bends away from the rectangle's corner pixel.
            Assert.True(Ui.Count(b, new Rectangle(10, 10, 10, 10), Color.Red) > 5, "round arc");
            Assert.False(Ui.Near(b.GetPixel(10, 10), Color.Red, 40), "round corner left open");
            // Mitre top-right: a chamfer cuts the corner pixel off.
            Assert.True(Ui.Count(b, new Rectangle(180, 10, 10, 10), Color.Red) > 5, "mitre line");
            Assert.False(Ui.Near(b.GetPixel(189, 10), Color.Red, 40), "mitre corner cut");
            // Normal bottom-right: the lines meet in a square joint.
            Assert.True(Ui.Near(b.GetPixel(188, 88), Color.Red, 40), "normal corner");
        }

        [Fact]
        public void TextIsAlignedInsideTheMargins()
        {
            Rectangle all = new Rectangle(0, 0, 200, 100);
            foreach (ContentAlignment alignment in new[] { ContentAlignment.TopLeft, ContentAlignment.BottomRight })
            {
                RegionStyle style = new RegionStyle();
                style.Font = new Font("Arial", 12f);
                style.ForeColor = Color.Black;
                style.Margins.All = 20;
                style.TextAlignment = alignment;
                style.TextTrimming = StringTrimming.None;
                // A copy keeps the margins and trimming.
                RegionStyle copy = (RegionStyle)style.Clone();
                Assert.Equal(style.Margins, copy.Margins);
                Assert.Equal(StringTrimming.None, copy.TextTrimming);
                // SubtractMargins takes 20 from each side: 200 - 40 = 160 wide and 100 - 40 = 60
                // high, starting at (20, 20).
                Rectangle inner = RegionPainter.SubtractMargins(all, style.Margins);
                Bitmap b = Paint(style, all, (p, g) => p.PaintText(new Panel(), g, false, inner, "Hello"));

                Assert.Equal(new Rectangle(20, 20, 160, 60), inner);
                // The four 20-pixel bands around the inner rectangle must stay blank whatever the
                // alignment.
                Assert.Equal(0, Ui.Ink(b, new Rectangle(0, 0, 200, 20)) + Ui.Ink(b, new Rectangle(0, 80, 200, 20))
                    + Ui.Ink(b, new Rectangle(0, 0, 20, 100)) + Ui.Ink(b, new Rectangle(180, 0, 20, 100)));
                // The inner area splits into a top-left quarter (20, 20, 80, 30) and a
                // bottom-right quarter (100, 50, 80, 30); "Hello" must ink the aligned quarter and
                // leave the opposite one blank.
                Rectangle expected = alignment == ContentAlignment.TopLeft ? new Rectangle(20, 20, 80, 30) : new Rectangle(100, 50, 80, 30);
                Rectangle opposite = alignment == ContentAlignment.TopLeft ? new Rectangle(100, 50, 80, 30) : new Rectangle(20, 20, 80, 30);
                Assert.True(Ui.Ink(b, expected) > 20, alignment.ToString());
                Assert.Equal(0, Ui.Ink(b, opposite));
            }
        }

        [Fact]
        public void BadArgumentsGiveTheirResourceMessages()
        {
            ArgumentNullException owner = Assert.Throws<ArgumentNullException>(() => new RegionPainter(null, new RegionStyle()));
            Assert.Equal("owner", owner.ParamName);
            Assert.StartsWith("The argument 'owner' must not be null.", owner.Message);
            ArgumentNullException style = Assert.Throws<ArgumentNullException>(() => new RegionPainter(new Panel(), null));
            Assert.StartsWith("The argument 'regionStyle' must not be null.", style.Message);

            // TranslateMode is private, so it is found and called through reflection, which wraps
            // whatever it throws in a TargetInvocationException.
            MethodInfo translate = typeof(RegionPainter).GetMethod("TranslateMode", BindingFlags.Static | BindingFlags.NonPublic);
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => translate.Invoke(null, new object[] { FillType.Solid }));
            Assert.IsType<InvalidCastException>(e.InnerException);
            // Solid has no LinearGradientMode counterpart, so the conversion fails with this
            // message.
            Assert.Equal("RegionPainter cannot convert the value 'Solid' to LinearGradientMode.", e.InnerException.Message);
        }
    }
}
