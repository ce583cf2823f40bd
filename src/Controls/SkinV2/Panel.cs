/*
 * Draws a rounded, softly edged panel by prerendering its background into a bitmap sized to the
 * control and copying that bitmap onto the control on each background paint. Setting panelColor or
 * resizing rebuilds the bitmap, and the first paint builds it if none exists yet. The control owns
 * the bitmap and frees it when it is disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Extended;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace UIKit.Controls.SkinV2 {
    public class Panel : UserControl {
        public Color panelColor {
            get { return _panelColor; }
            // The cached bitmap is rebuilt before invalidating because painting only copies the
            // cache and would otherwise show the old fill.
            set {
                _panelColor = value;
                createImageCache();
                Invalidate();
            }
        }

        private Color _panelColor = Color.Transparent;

        public Panel() {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        private Bitmap bgImageCache;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Drawing failures, such as asking for a bitmap of zero width or height, are swallowed
        /// here.
        /// </summary>
        private void createImageCache() {
            try {
                bgImageCache?.Dispose();
                bgImageCache = new Bitmap(Width, Height);
                Color lineColor = Color.FromArgb(180, 180, 191, 197);
                using (Graphics g = Graphics.FromImage(bgImageCache)) {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    using (var eg = new ExtendedGraphics(g)) {
                        try {
                            // The fill is drawn only when a panel color is set and the control's
                            // own BackColor is transparent; with an opaque BackColor only the
                            // outline rings appear over it.
                            if ((_panelColor != Color.Transparent) && (BackColor == Color.Transparent)) {
                                using (var brush = new SolidBrush(_panelColor)) {
                                    eg.FillRoundRectangle(brush, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1, 6);
                                }
                            }
                        }
                        catch (Exception) {
                        }

                        using (var lPen = new Pen(lineColor)) {
                            // Four rings are drawn, each one pixel further in with a radius one
                            // smaller and half the alpha of the one before. i=0 gives
                            // (0,0,W-1,H-1) at radius 6 and alpha 180, i=1 gives (1,1,W-3,H-3) at
                            // radius 5 and alpha 90, then alpha 45 and 22, so the inner edge fades
                            // out.
                            for (int i = 0; i < 4; i++) {
                                int dSize = (i << 1) + 1;

                                if (i > 0) {
                                    lPen.Color = Color.FromArgb(lPen.Color.A >> 1, 180, 191, 197);
                                }

                                eg.DrawRoundRectangle(lPen, i, i, ClientSize.Width - dSize, ClientSize.Height - dSize, 6 - i);
                            }
                        }
                    }
                }
            }
            catch (Exception) {
            }
        }

        protected override void OnSizeChanged(EventArgs e) {
            // The cache is rebuilt before the base raises SizeChanged, so the next paint finds a
            // bitmap that matches the new size.
            createImageCache();
            base.OnSizeChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            try {
                if (bgImageCache == null) {
                    createImageCache();
                }

                // The base paints BackColor first, and the cached bitmap is then drawn unscaled at
                // the origin over it.
                base.OnPaintBackground(e);
                e.Graphics.DrawImageUnscaled(bgImageCache, 0, 0);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// This hides the base Dispose() rather than overriding it; Dispose(bool) frees the cache
        /// for callers that hold a base-typed reference.
        /// </summary>
        public void Dispose() {
            try {
                bgImageCache.Dispose();
            }
            catch (Exception) {
            }

            base.Dispose();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                bgImageCache?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
