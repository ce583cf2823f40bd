/*
 * A TextBoxContainer variant with a square border and an icon column on the left. The text is
 * pushed 43 pixels to the right, and this class paints the whole background itself instead of
 * leaving it to the base.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UIKit.SkinV3 {
    public class TextBoxIconContainer : UIKit.Controls.SkinV2.TextBoxContainer {
        public TextBoxIconContainer() {
            InitializeComponent();

            TextMargin = new Padding(43, 2, 2, 2);
        }

        static Color borderColor = Color.FromArgb(199, 200, 204);

        /// <summary>
        /// Painting reads Parent.BackColor, so the control must have a parent when it paints.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) {
            Graphics g = pevent.Graphics;
            using (Pen p = new Pen(borderColor, 2f)) {
                using (SolidBrush brush = new SolidBrush(Parent.BackColor)) {
                    g.FillRectangle(brush, ClientRectangle);
                    // The 2-pixel pen is centred on the rectangle at (1,1), so the border covers
                    // the outer two pixels. The 1-pixel divider at x=37 leaves a 6-pixel gap
                    // before the text margin of 43.
                    g.DrawRectangle(p, 1, 1, Width - 2, Height - 2);
                    p.Width = 1;
                    g.DrawLine(p, 37, 4, 37, Height - 5);
                }
            }

            if (IconImage != null) {
                g.DrawImage(IconImage, 12, 6);
            }
        }

        public Image IconImage { get; set; }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
