/*
 * A flat clickable box whose whole surface is a ShadowLabel anchored on all sides. The label's
 * mouse events are turned into the control's own click, pressed offset and hover behaviour. The
 * background paints an optional hover fill and an optional one-pixel grey border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UIKit.Controls.SkinV2.Signup {
    [ToolboxBitmap(typeof(Button))]
    public class FlatButton : UserControl {
        public FlatButton() {
            InitializeComponent();

            // The label covers the control, so its clicks are raised again as this control's Click
            // and MouseClick for subscribers.
            label.MouseClick += delegate(object sender, MouseEventArgs args) {
                OnClick(args);
                OnMouseClick(args);
            };
            // Pressing moves the label from (1,1) to (2,2) for a pushed look, and MouseUp moves it
            // back.
            label.MouseDown += delegate(object sender, MouseEventArgs args) {
                label.Location = new Point(2, 2);
            };
            label.MouseUp += delegate(object sender, MouseEventArgs args) {
                label.Location = new Point(1, 1);
            };

            // The label's text boundary follows the width minus 20 pixels; for example, a width of
            // 172 gives a boundary of 152 by 20.
            Resize += delegate {
                label.scaledTextBoundary = new Size(Width - 20, 20);
            };

            MouseEnter += mouseEnter;
            MouseLeave += mouseLeave;

            // Both the control and the label track hover, so crossing from the control onto the
            // label (leave, then enter) ends with the flag set.
            label.MouseEnter += mouseEnter;
            label.MouseLeave += mouseLeave;
        }

        bool _mouseOver = false;

        void mouseLeave(object sender, EventArgs eventArgs) {
            _mouseOver = false;
            Invalidate();
        }

        void mouseEnter(object sender, EventArgs eventArgs) {
            _mouseOver = true;
            Invalidate();
        }

        public bool Border { get; set; }

        public string Text {
            get { return label.text; }
            set { label.text = value; }
        }

        Color _hoverColor;
        bool _hasHoverColor = false;

        public Color HoverColor {
            get { return _hoverColor; }
            // The flag means the hover fill applies only after a color has been assigned.
            set {
                _hoverColor = value;
                _hasHoverColor = true;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);

            if (_hasHoverColor && _mouseOver) {
                using (SolidBrush brush = new SolidBrush(_hoverColor)) {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }

            if (Border) {
                using (Pen pen = new Pen(Color.FromArgb(166, 166, 166))) {
                    // Width and height are reduced by one so the right and bottom edges fall
                    // inside the client area.
                    Rectangle r = new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                    e.Graphics.DrawRectangle(pen, r);
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ShadowLabel label;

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
            this.label = new ShadowLabel();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label.antiAlias = true;
            this.label.autoSize = false;
            this.label.BackColor = System.Drawing.Color.Transparent;
            this.label.drawShadow = false;
            this.label.dropShadowColor = System.Drawing.Color.FromArgb(160, 255, 255, 255);
            this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.93473F);
            this.label.ForeColor = System.Drawing.Color.White;
            this.label.gradientColor = System.Drawing.Color.White;
            this.label.HeightOffset = 2;
            this.label.Location = new System.Drawing.Point(1, 1);
            this.label.Margin = new System.Windows.Forms.Padding(4);
            this.label.Name = "label";
            this.label.scaledTextBoundary = new System.Drawing.Size(130, 20);
            this.label.scaleText = true;
            this.label.scaleTextMaxSize = 0F;
            this.label.scaleTextMinSize = 0F;
            this.label.Size = new System.Drawing.Size(170, 39);
            this.label.TabIndex = 0;
            this.label.text = "Button";
            this.label.textAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.label.useGradient = false;
            this.label.WidthOffset = 6;
            // 
            // FlatButton
            // 
            this.BackColor = System.Drawing.Color.FromArgb(165, 178, 190);
            this.Controls.Add(this.label);
            this.Name = "FlatButton";
            this.Size = new System.Drawing.Size(172, 41);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
