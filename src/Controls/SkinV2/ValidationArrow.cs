using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UIKit.Controls.SkinV2 {
    public partial class ValidationArrow : UserControl {
        /// <summary>
        /// Fixed-size 17x12 control whose only content is the validation arrow image, centred.
        /// </summary>
        public ValidationArrow() {
            InitializeComponent();

            BackgroundImage = Properties.Resources.validationArrow;

            // Double buffered user painting keeps the image from flickering when shown or moved.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }
    }

    #region Windows Form Designer generated code
    partial class ValidationArrow {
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ValidationArrow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Name = "ValidationArrow";
            this.Size = new System.Drawing.Size(17, 12);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
