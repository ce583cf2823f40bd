/*
 * Wraps a borderless TextBox in a one-cell TableLayoutPanel and paints a rounded white field
 * behind it. The placeholder is shown by putting its text into the text box while the box is empty
 * and unfocused. Password masking is switched on only while the box has focus, so the placeholder
 * stays readable. The Enter and LostFocus handlers share the disableFocusEvent flag with
 * OnGotFocus so they ignore focus events raised while masking is being changed.
 */
using System;
using System.Drawing;
using System.Drawing.Extended;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UIKit.Controls.SkinV2 {
    public partial class TextBoxContainer : UserControl {
        public TextBoxContainer() {
            InitializeComponent();

            textBox.KeyUp += textBox_KeyUp;
            // Focus that reaches the layout panel is forwarded through OnGotFocus to the text box.
            tableLayoutPanel1.GotFocus += tableLayoutPanel1_GotFocus;

            textBox.Enter += TextBoxOnEnter;
            textBox.LostFocus += TextBoxOnLeave;

            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        public event EventHandler enterKeyPressed;

        public override string Text {
            // Content equal to the placeholder reads as empty, and this includes text the user
            // typed that happens to match it.
            get { return textBox.Text == placeHolder ? "" : textBox.Text; }
            set { textBox.Text = value; }
        }

        public Padding TextMargin {
            get { return textBox.Margin; }
            set { textBox.Margin = value; }
        }

        private string _placeHolder;

        public string placeHolder {
            get { return _placeHolder; }
            set {
                var oldPlaceholder = _placeHolder;
                _placeHolder = value;

                // While the box is focused it is being edited, so the new placeholder appears only
                // after the next loss of focus.
                if (textBox.Focused == false) {
                    // if text empty or equals to last placeholder
                    if (textBox.Text.Length == 0 || textBox.Text == oldPlaceholder) {
                        textBox.Text = _placeHolder;
                        textBox.UseSystemPasswordChar = false;
                    }
                }
            }
        }

        private bool _usePasswordChar;

        public bool usePasswordChar {
            get { return _usePasswordChar; }
            set {
                _usePasswordChar = value;

                // When the box is unfocused, the new setting takes effect on the next Enter.
                if (textBox.Focused) {
                    textBox.UseSystemPasswordChar = value;
                }
            }
        }

        private void TextBoxOnEnter(object sender, EventArgs eventArgs) {
            // do not bother if no placeholder and no masking to turn on
            if (String.IsNullOrEmpty(placeHolder) && !_usePasswordChar) {
                return;
            }

            if (disableFocusEvent) {
                return;
            }

            // Masked text equal to the placeholder is a real entry, so only an unmasked
            // placeholder is cleared.
            if ((textBox.Text == placeHolder) && (!textBox.UseSystemPasswordChar)) {
                textBox.Text = "";
            }

            if ((_usePasswordChar) && (!textBox.UseSystemPasswordChar)) {
                // The flag is raised around the switch so that focus events fired during it are
                // ignored by these handlers and by OnGotFocus.
                disableFocusEvent = true;

                textBox.UseSystemPasswordChar = true;
                disableFocusEvent = false;
            }
        }

        private void TextBoxOnLeave(object sender, EventArgs eventArgs) {
            // do not bother if no placeholder
            if (String.IsNullOrEmpty(placeHolder)) {
                return;
            }

            if (disableFocusEvent) {
                return;
            }

            disableFocusEvent = true;

            if (textBox.Text.Length == 0) {
                // Inside this branch the text is empty, so this evaluates to false and masking is
                // dropped before the placeholder goes in.
                textBox.UseSystemPasswordChar = (textBox.Text != placeHolder) && (textBox.Text.Length != 0) && (_usePasswordChar);

                textBox.Text = placeHolder;
            }

            disableFocusEvent = false;
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e) {
            // Return raises enterKeyPressed when the key is released, and subscribers receive this
            // container as the sender.
            if (e.KeyCode == Keys.Return) {
                OnEnterKeyPressed();
            }
        }

        protected void OnEnterKeyPressed() {
            if (enterKeyPressed != null) {
                enterKeyPressed(this, new EventArgs());
            }
        }

        private void tableLayoutPanel1_GotFocus(object sender, EventArgs e) {
            OnGotFocus(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent) {
            base.OnPaintBackground(pevent);

            using (var eg = new ExtendedGraphics(pevent.Graphics)) {
                using (var brush = new SolidBrush(Color.White)) {
                    eg.FillRoundRectangle(brush, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1, 3);
                }

                // A vertical gradient over the white fill shades the top: light grey at 0% of the
                // height fades to white by 20% and stays white to the bottom.
                using (var lgbrush = new LinearGradientBrush(ClientRectangle, Color.Black, Color.Black, 90)) {
                    var colorBlend = new ColorBlend(3) {
                        Colors = new[] {Color.FromArgb(229, 229, 229), Color.White, Color.White},
                        Positions = new[] {0, 0.2f, 1}
                    };

                    lgbrush.InterpolationColors = colorBlend;
                    eg.FillRoundRectangle(lgbrush, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1, 3);
                }

                using (var pen = new Pen(Color.FromArgb(182, 182, 182))) {
                    // The outline, with radius 3, is drawn last so it sits over both fills.
                    eg.DrawRoundRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1, 3);
                }
            }
        }

        bool disableFocusEvent = false;

        protected override void OnGotFocus(EventArgs e) {
            // do not select textbox
            if (disableFocusEvent) {
                return;
            }

            // Tabbing onto or focusing the container puts the caret in the inner text box.
            textBox.Select();
        }
    }

    #region Windows Form Designer generated code
    partial class TextBoxContainer {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel tableLayoutPanel1;
        public TextBox textBox;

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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.textBox, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(169, 32);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox.Location = new System.Drawing.Point(6, 9);
            this.textBox.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(157, 13);
            this.textBox.TabIndex = 0;
            // 
            // TextBoxContainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TextBoxContainer";
            this.Size = new System.Drawing.Size(169, 32);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
