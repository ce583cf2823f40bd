// Stand-in for the outside library System.Drawing.Extended, which no package registry serves.
// It holds only what UIKit calls: a wrapper over a caller's Graphics that fills and outlines
// rectangles with rounded corners. The wrapped Graphics belongs to the caller and stays open.
using System.Drawing.Drawing2D;

namespace System.Drawing.Extended {
    public class ExtendedGraphics : IDisposable {
        private readonly Graphics graphics;

        public ExtendedGraphics(Graphics graphics) {
            this.graphics = graphics;
        }

        public void FillRoundRectangle(Brush brush, int x, int y, int width, int height, float radius) {
            using (GraphicsPath path = RoundRectangle(x, y, width, height, radius)) {
                graphics.FillPath(brush, path);
            }
        }

        public void DrawRoundRectangle(Pen pen, int x, int y, int width, int height, float radius) {
            using (GraphicsPath path = RoundRectangle(x, y, width, height, radius)) {
                graphics.DrawPath(pen, path);
            }
        }

        // The corner radius is kept within half of each side, so small shapes stay closed.
        private static GraphicsPath RoundRectangle(int x, int y, int width, int height, float radius) {
            GraphicsPath path = new GraphicsPath();
            float diameter = Math.Min(2 * radius, Math.Min(width, height));
            if (diameter <= 0) {
                path.AddRectangle(new RectangleF(x, y, width, height));
                return path;
            }

            path.AddArc(x, y, diameter, diameter, 180, 90);
            path.AddArc(x + width - diameter, y, diameter, diameter, 270, 90);
            path.AddArc(x + width - diameter, y + height - diameter, diameter, diameter, 0, 90);
            path.AddArc(x, y + height - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }

        // The Graphics is the caller's, so nothing is released here.
        public void Dispose() {
        }
    }
}
