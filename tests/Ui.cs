using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace UIKit.Tests {
    /// <summary>
    /// What the tests do as a caller would: put a control on a shown form, raise its input through
    /// its own On... methods, let the message loop run, and draw it to a bitmap.
    /// </summary>
    static class Ui {
        public static Form Show(Control control, Color? backColor = null) {
            var form = new Form { ClientSize = new Size(400, 300), BackColor = backColor ?? SystemColors.Control };
            form.Controls.Add(control);
            form.Show();
            Pump(50);
            return form;
        }

        public static void Raise(Control control, string method, EventArgs args) {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(int milliseconds, Func<bool> until = null) {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds) {
                Application.DoEvents();
                if (until != null && until()) {
                    return true;
                }
                System.Threading.Thread.Sleep(5);
            }
            return until == null || until();
        }

        public static Bitmap Draw(Control control) {
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        public static Color Pixel(Control control, int x, int y) {
            using (var bitmap = Draw(control)) {
                return bitmap.GetPixel(x, y);
            }
        }

        public static bool Same(Color expected, Color actual) {
            return expected.ToArgb() == actual.ToArgb();
        }
    }
}
