using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

// WinForms under Mono is driven from one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariRen.Tests
{
    /// <summary>
    /// Drives modal windows the way a user would, and reads back drawn pixels.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Once a visible form of type T (that passes the test, if given) is open, runs the action
        /// on it from a timer on this thread, so it also runs inside a modal loop.
        /// </summary>
        public static void WhenShown<T>(Action<T> action, Predicate<T> which = null) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    T found = form as T;
                    if (found != null && found.Visible && (which == null || which(found)))
                    {
                        timer.Stop();
                        timer.Dispose();
                        action(found);
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Counts the pixels in the rectangle whose colour is close to the given one.
        /// </summary>
        public static int Count(Bitmap bitmap, Rectangle area, Color color, int tolerance = 40)
        {
            int count = 0;
            area.Intersect(new Rectangle(Point.Empty, bitmap.Size));
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (Near(bitmap.GetPixel(x, y), color, tolerance))
                        count++;
            return count;
        }

        /// <summary>
        /// Counts the pixels in the rectangle that are neither white nor transparent.
        /// </summary>
        public static int Ink(Bitmap bitmap, Rectangle area)
        {
            int count = 0;
            area.Intersect(new Rectangle(Point.Empty, bitmap.Size));
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (c.A > 0 && !Near(c, Color.White, 30))
                        count++;
                }
            return count;
        }

        public static bool Near(Color a, Color b, int tolerance)
        {
            return Math.Abs(a.R - b.R) <= tolerance && Math.Abs(a.G - b.G) <= tolerance && Math.Abs(a.B - b.B) <= tolerance;
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "brariren-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
