/*
 * A label that keeps its height fitted to its word-wrapped text, re-measuring whenever the text,
 * size or layout changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UIKit
{
    public class AutoHeightLabel : Label
    {
        public AutoHeightLabel()
        {
            this.TextChanged += AutoHeightLabel_TextChanged;
            this.SizeChanged += AutoHeightLabel_SizeChanged;
            this.Layout += (s, e) => adjustText();
        }

        void AutoHeightLabel_SizeChanged(object sender, EventArgs e)
        {
            adjustText();
        }

        void AutoHeightLabel_TextChanged(object sender, EventArgs e)
        {
            adjustText();
        }

        void adjustText()
        {
            this.Height = this.MeasureHeight();
        }
        
        public int MeasureHeight()
        {
            // The current Size is the proposed box, so its width decides where lines break;
            // setting Height raises SizeChanged again, which re-measures at the same width.
            return TextRenderer.MeasureText(this.Text, this.Font, this.Size, TextFormatFlags.WordBreak).Height;
        }
    }
}
